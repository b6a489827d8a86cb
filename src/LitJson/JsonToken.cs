/*
 * Kinds of token a JSON reader reports: structure markers, property names, scalar values, null,
 * and None.
 */
using System;

namespace LitJson
{
    public enum JsonToken {
        None,

        ObjectStart,
        PropertyName,
        ObjectEnd,

        ArrayStart,
        ArrayEnd,

        Int,
        Long,
        Double,
        String,
        Boolean,
        Null
    }
}
