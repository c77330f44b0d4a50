/*
 * Holds a caption's index, text and size as three public fields, all set together by the
 * constructor.
 */
using System;

namespace Marias.Game
{
	class BubbleCaption
	{
		public int Index;
		public string Text;
		public int Size;

        public BubbleCaption(int index, string text, int size)
		{
            Index = index;
			Text = text;
			Size = size;
		}
	}
}
