/*
 * Parameterless callback signature; BasePopup draws through MainMenu's OnGuiEvent, which uses it.
 */
using UnityEngine;

public delegate void OnGui();
