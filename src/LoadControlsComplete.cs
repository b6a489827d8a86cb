/*
 * Callback signature receiving loaded controls as a map from string keys to KeyCodeObject entries.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void LoadControlsComplete(Dictionary<string,KeyCodeObject> keysList);
