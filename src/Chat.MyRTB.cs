namespace ChatControl
{
	public partial class Chat
	{
		private sealed partial class MyRTB
		{
			/// <summary>
			/// Appends text to the history. While the user has not scrolled away from the end,
			/// the caret is put at the end and scrolled to, so the newest line is in view.
			/// </summary>
			/// <param name="text">the text to append</param>
			/// <param name="scrollToEnd">whether to keep the end in view</param>
			public void AppendText(string text, bool scrollToEnd)
			{
				lock (m_lock)
				{
					AppendText(text);
					if (scrollToEnd && m_keepEndInView)
					{
						SelectionStart = TextLength;
						ScrollToCaret();
					}
				}
			}
		}
	}
}
