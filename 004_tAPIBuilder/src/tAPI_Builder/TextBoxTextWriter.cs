/*
 * A TextWriter that sends each character to a TextBox by queuing an append and a scroll on the
 * given Dispatcher, so it can be written to from any thread. The string and array writes of the
 * base TextWriter reach this method one character at a time.
 */
using System;
using System.Text;
using System.Windows.Controls;
using System.IO;

namespace tAPI_Builder
{
	public class TextBoxTextWriter : TextWriter
	{
		TextBox _output = null;
		System.Windows.Threading.Dispatcher _dispatcher = null;

		public TextBoxTextWriter(TextBox output, System.Windows.Threading.Dispatcher dispatcher)
		{
			_output = output;
			_dispatcher = dispatcher;
		}

		public override void Write(char value)
		{
			base.Write(value);
			_dispatcher.BeginInvoke(new Action(() =>
			{
				_output.AppendText(value.ToString());
				_output.ScrollToEnd();
			}), System.Windows.Threading.DispatcherPriority.Normal, new object[0]);
		}

		public override Encoding Encoding
		{
			get { return System.Text.Encoding.UTF8; }
		}
	}
}
