/*
 * Caps the frame rate at 60 when Start runs, in play mode and, through ExecuteInEditMode, in the
 * editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorScript : MonoBehaviour
{
    private void Start()
    {
        Application.targetFrameRate = 60;
    }
}
