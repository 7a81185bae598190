/*
 * Keeps a list of messages and rewrites the object's TextMesh after every add or clear, joining
 * them with three spaces; clearing leaves empty text.
 */
using System.Collections.Generic;
using UnityEngine;

public class JackPotNewsAnimation : MonoBehaviour
{
    private readonly List<string> _messages = new List<string>();

    public void RemoveAllMessage()
    {
        _messages.Clear();
        ShowMessages();
    }

    public void AddMessage(string message)
    {
        _messages.Add(message);
        ShowMessages();
    }

    private void ShowMessages()
    {
        GetComponent<TextMesh>().text = string.Join("   ", _messages.ToArray());
    }
}
