/*
 * Kinds of JSON value, with None as the first, zero-valued member.
 */
using System;

namespace LitJson
{
    public enum JsonType {
        None,

        Object,
        Array,
        String,
        Int,
        Long,
        Double,
        Boolean
    }
}
