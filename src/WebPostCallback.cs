/*
 * Callback signature receiving the string data from a web post.
 */
using UnityEngine;

public delegate void WebPostCallback(string data);
