/*
 * Hint text with its identifier; Collapsed always starts false, and Collapsable defaults to true
 * unless the caller passes false.
 */
using System;

namespace Sugar.ContextualMessages
{
	public class Message 
	{
		public Boolean Collapsable { get; set; }
		public Boolean Collapsed { get; set; }
		public String Identifier { get; set; }
		public String Text { get; set; }

		public Message(String identifier, String text, Boolean collapsable = true)
		{
			this.Identifier = identifier;
			this.Text = text;
			this.Collapsed = false;
			this.Collapsable = collapsable;
		}
	}
}
