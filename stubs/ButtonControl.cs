// Stand-in for the maker's ButtonControl library (its image button), which can't be had.
// Only the members that ChatControl calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ButtonControl
{
	/// <summary>
	/// The properties that can be set with Button.SetProperty.
	/// </summary>
	public enum ButtonProperty
	{
		/// <summary>
		/// When true, the button shows the first of its images, at that image's size.
		/// </summary>
		IsUsingResourceImages
	}

	/// <summary>
	/// The arguments of the EventButton event.
	/// </summary>
	public class MyEventArgs : EventArgs
	{
	}

	public delegate void MyEventHandler(object sender, MyEventArgs e);

	/// <summary>
	/// A button that takes its look from images.
	/// </summary>
	public class Button : System.Windows.Forms.Button
	{
		private Image[] m_images = null;
		private readonly ToolTip m_tooltip = new ToolTip();

		/// <summary>
		/// Raised on each click.
		/// </summary>
		public event MyEventHandler EventButton;

		/// <summary>
		/// The image shown on the button.
		/// </summary>
		public Image ButtonImage
		{
			get { return Image; }
			set { Image = value; }
		}

		/// <summary>
		/// The text shown on the button.
		/// </summary>
		public string ButtonText
		{
			get { return Text; }
			set { Text = value; }
		}

		/// <summary>
		/// The text of the button's tooltip.
		/// </summary>
		public string Tooltip
		{
			get { return m_tooltip.GetToolTip(this); }
			set { m_tooltip.SetToolTip(this, value); }
		}

		/// <summary>
		/// Sets the images of the button; the first one is its normal look.
		/// </summary>
		public void SetImages(Image[] images)
		{
			m_images = images;
		}

		/// <summary>
		/// Sets a property of the button.
		/// </summary>
		public void SetProperty(ButtonProperty property, object value)
		{
			if (property == ButtonProperty.IsUsingResourceImages && (bool)value
				&& m_images != null && m_images.Length > 0 && m_images[0] != null)
			{
				Image = m_images[0];
				Size = m_images[0].Size;
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (EventButton != null)
			{
				EventButton(this, new MyEventArgs());
			}
		}
	}
}
