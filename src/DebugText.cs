/*
 * Collects "label:value" lines in a static string and shows the whole text in the attached
 * tk2dTextMesh after each print. Clear empties both the string and the text. The state is static,
 * so Start must have run to set _textMesh before any print.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))]
public class DebugText : MonoSingleton<DebugText> 
{
    private static string _message = string.Empty;
    private static tk2dTextMesh _textMesh;

    private void Start()
    {
        _message = string.Empty;
        _textMesh = GetComponent<tk2dTextMesh>();
        
    }

    public static void PrintBool(bool val, string label = "")
    {
        // For example, PrintInt(5, "hp") appends "hp:5" plus a newline. An empty label gives ":5".
        _message += label + ":" + val + "\n";

        Refresh();
    }

    public static void PrintInt(int val, string label = "")
    {
        _message += label + ":" + val + "\n";

        Refresh();
    }

    public static void PrintFloat(float val, string label = "")
    {
        _message += label + ":" + val + "\n";

        Refresh();
    }

    private static void Refresh()
    {
        _textMesh.text = _message;
    }

    public static void Clear()
    {
        _message = string.Empty;
        _textMesh.text = string.Empty;
    }
}
