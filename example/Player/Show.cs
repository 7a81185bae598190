// The `show` command: what a person would read on the screen (active texts in view), the reel symbols and the cards.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts.Mechanics;
using Assets.Scripts.Mechanics.Animations;
using UniExtensions;
using UnityEngine;

namespace Player
{
    public static class Show
    {
        public static List<string> Lines()
        {
            var lines = new List<string>();
            // Collects components of active scene roots whose own objects are also active in the
            // hierarchy; everything below filters this list.
            var live = Scenes.Roots.Where(r => r != null && r.activeInHierarchy).SelectMany(Scenes.Components).Where(c => c.gameObject.activeInHierarchy).ToList();
            var camera = live.OfType<CameraUI>().FirstOrDefault();
            // With no CameraUI among them, the view window is centred on the origin.
            var eye = camera == null ? Vector3.zero : camera.transform.position;
            var all = live.Where(c => OnScreen(c.transform, eye)).ToList();
            var texts = all.OfType<TextMesh>().Where(t => !string.IsNullOrEmpty(t.text)).ToList();
            foreach (var t in texts)
            {
                // When two texts share a name, the parent's name is prefixed: texts named Value
                // under Bet and Win print as Bet/Value and Win/Value; a clashing text with no
                // parent keeps its bare name.
                var name = texts.Count(o => o.name == t.name) > 1 && t.transform.parent != null ? t.transform.parent.name + "/" + t.name : t.name;
                // Newlines become " | " so each text stays on one output line.
                lines.Add(name + ": " + t.text.Replace("\n", " | "));
            }
            // GUIText lines are trimmed and never get a parent prefix.
            foreach (var t in all.OfType<GUIText>().Where(t => !string.IsNullOrEmpty(t.text))) lines.Add(t.name + ": " + t.text.Trim().Replace("\n", " | "));
            var ngui = Session.Ngui();
            // Colliders on reel symbols are skipped; when Session.Ngui() is false only colliders
            // for which Session.Receives with OnClick is false are listed; each name is listed
            // once.
            var taps = all.OfType<BoxCollider>().Where(c => c.GetComponent<Symbol>() == null && (ngui || !Session.Receives(c.gameObject, "OnClick"))).Select(c => c.name).Distinct().ToList();
            if (taps.Count > 0) lines.Add("tappable: " + string.Join(" ", taps));
            foreach (var reels in all.OfType<ReelUI>().Where(r => r.SymbolMatix != null))
            {
                var m = reels.SymbolMatix;
                // Rows are the matrix's first dimension and columns its second; rows print from 1.
                for (int row = 0; row < m.GetLength(0); row++)
                    lines.Add("reels row " + (row + 1) + ": " + string.Join(" ", Enumerable.Range(0, m.GetLength(1)).Select(col => Symbol(m[row, col]))));
            }
            foreach (var card in all.OfType<PokerCardRotation>())
            {
                var face = card.gameObject.FindChild("CardFace");
                // A face-up card without a CardFace child also prints "face down".
                lines.Add(card.name + ": " + (card.IsCardFaceUp && face != null ? Texture(face) : "face down") + (card.IsFixed ? " (held)" : ""));
            }
            foreach (var card in all.OfType<Card>()) lines.Add(card.name + ": " + Texture(card.gameObject));
            foreach (var red in all.OfType<RedBlackUI>())
            {
                var current = red.gameObject.FindChild("CurrentCard");
                if (current != null) lines.Add("CurrentCard: " + Texture(current));
                // Only history cards under this RedBlackUI, in CardIndex order.
                var history = all.OfType<HistoryCard>().Where(h => h.GetComponentInParent<RedBlackUI>() == red).OrderBy(h => h.CardIndex).Select(h => Texture(h.gameObject));
                lines.Add("history: " + string.Join(" ", history));
            }
            return lines;
        }

        static string Symbol(GameObject cell)
        {
            // An empty cell prints as "-".
            if (cell == null) return "-";
            var symbol = cell.GetComponent<Symbol>();
            var pickMe = cell.FindChild("ScatterPickMe");
            // An active ScatterPickMe child adds "(pick <cell name>)" after the symbol id.
            return symbol.SymbolId + (pickMe != null && pickMe.activeSelf ? "(pick " + cell.name + ")" : "");
        }

        static string Texture(GameObject go)
        {
            var texture = go.GetComponent<Renderer>().material.mainTexture;
            // A renderer with no main texture prints "blank".
            return texture == null ? "blank" : texture.name;
        }

        // The camera looks at a 16x8 window around its position; panels the game moves away are out of view.
        static bool OnScreen(Transform t, Vector3 eye)
        {
            var p = t.position;
            // With the eye at (0, 0), an object at (8, -4) is on screen and one at (8.5, 0) is
            // not; z is ignored.
            return Math.Abs(p.x - eye.x) <= 8f && Math.Abs(p.y - eye.y) <= 4f;
        }
    }
}
