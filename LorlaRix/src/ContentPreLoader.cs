/*
 * Pops one queued asset name per Update call, last pushed first, and loads it as T through
 * GameCore.mContent.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework.Content;

namespace LorlaRix
{
    public class ContentPreLoader<T>
    {
        private Stack<string> m_oContentStack = new Stack<string>();
        public Stack<string> ContentStack { get { return m_oContentStack; } }

        public void Update()
        {
            // An empty stack makes Update do nothing.
            if (m_oContentStack.Count > 0)
            {
                string contentName = m_oContentStack.Pop();
                GameCore.mContent.Load<T>(contentName);

            }
        }
    }
}
