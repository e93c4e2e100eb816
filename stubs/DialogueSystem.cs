// Stand-in for the Dialogue System asset (PixelCrushers.DialogueSystem): conversations are shown by
// title and clicked through by the player; sequences and Lua variables are printed and kept.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace PixelCrushers.DialogueSystem
{
    public class DialogueManager : MonoBehaviour
    {
        // Start and end notices, wired by the scene.
        public UnityAction conversationStarted;
        public UnityAction conversationEnded;
        internal string conversation;
        internal string sequence;

        public static DialogueManager Instance => FindObjectOfType<DialogueManager>();

        public bool isConversationActive => conversation != null;

        public void StartConversation(string title)
        {
            conversation = title;
            Console.WriteLine($"[conversation] {title} ({string.Join(", ", DialogueLua.variables.Select(v => v.Key + " = " + v.Value))})");
            conversationStarted?.Invoke();
        }

        public void PlaySequence(string sequenceText)
        {
            sequence = sequenceText;
            Console.WriteLine("[sequence] " + sequenceText);
        }

        // The player clicks the running conversation through to its end.
        internal bool ClickThrough()
        {
            if (conversation == null) return false;
            Console.WriteLine($"[conversation] {conversation} ends");
            conversation = null;
            conversationEnded?.Invoke();
            return true;
        }
    }

    public static class DialogueLua
    {
        internal static readonly SortedDictionary<string, object> variables = new SortedDictionary<string, object>();

        public static void SetVariable(string variable, object value)
        {
            variables[variable] = value;
        }
    }
}
