using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using STM.Data;

using RoundTableLogic;
using STM.Objects;

namespace ChatControl
{
	/// <summary>
	/// Used to send commands and data to the Chat user control.
	/// </summary>
	public enum ChatCommandType
	{
		/// <summary>
		/// Used to enable the Chat user control.
		/// </summary>
		Enable,

		/// <summary>
		/// Used to disable the Chat user control.
		/// </summary>
		Disable,

		/// <summary>
		/// Used to focus the text input in the Chat user control.
		/// </summary>
		FocusToInput,

		/// <summary>
		/// Used to set the image of the Mic on/off indicator button.
		/// obj should be an System.Drawing.Icon representing the "mic is on" image.
		/// </summary>
		SetMicIcon,

		/// <summary>
		/// Used to set the image of the Mute Mic on/off indicator button.
		/// obj should be an System.Drawing.Icon representing the "mic is off" image.
		/// </summary>
		SetMuteMicIcon,

		/// <summary>
		/// Used to set the chat mode. There are two kind of chat modes:
		/// NormalChat, used in concurrent mode, and RoundTable, used in sequential mode.
		/// </summary>
		ChatMode,

		/// <summary>
		/// Used to set the image of the Request Mic indicator button.
		/// obj should be an System.Drawing.Icon representing the "my button on" image.
		/// </summary>
		SetRequestMicIcon,

		/// <summary>
		/// Used to set the my User information
		/// </summary>
		SetMyUser,

		/// <summary>
		/// Used to set the image of the LED indicator button.
		/// obj should be an System.Drawing.Icon representing the "on" image.
		/// </summary>
		SetLED_ON_Icon,

		/// <summary>
		/// Used to set the image of the LED indicator button.
		/// obj should be an System.Drawing.Icon representing the "off" image.
		/// </summary>
		SetLED_OFF_Icon,

		/// <summary>
		/// Used to set the conference
		/// </summary>
		SetConference
	}

	public enum ControlType
	{
		LabelRooms,
		LabelParticipants,
		LabelChairman,
		LabelInput,
		LabelOutput,
		ListBoxParticipants,
		ListBoxOutput,
		ComboBoxRooms,
		DefaultUserName,
		TextBoxInput,
		ButtonSend,
		ButtonRequestMic,
		ButtonShareScreen,
		ImageMic,
		ImageRequestMic,
		TextMe,		
		TextMuteMicText,
		TextUnMuteMicText,
		TextMuteMicTitle,
		TextParticipantGiveMicText,
		TextParticipantRemoveMicText,
		TextParticipantGiveMicTitle
	}

	/// <summary>
	/// Used to get properties from the Chat user control.
	/// </summary>
	public enum ChatProperty
	{
		/// <summary>
		/// Used to get the text currently typed in the text input.
		/// </summary>
		Text,
        
		/// <summary>
		/// Used to get the text of the LinkClicked event.
		/// </summary>
		LinkClicked
	}

	public enum EventTypeChat
	{
		SendButtonClicked,
		RoomSelected,
		LinkClicked,
		AskForFloorRequested,
		AskForFloorRequestCancelled
	}


	public delegate void MyChatEventHandler(object sender, MyEventArgs e);
	/// <summary>
	/// A user control that provides chat functionality.
	/// </summary>
	public partial class Chat : System.Windows.Forms.UserControl
	{
		private sealed partial class MyRTB : RichTextBox
		{
			/// <summary>
			/// These are wParam values of WM_VSCROLL, compared against m.WParam in WndProc. They
			/// are not message ids, although 0x0007 and 0x0008 match the focus message constants
			/// below.
			/// </summary>
			private readonly IntPtr SB_ENDSCROLL = new IntPtr(0x0008);
			private readonly IntPtr SB_BOTTOM = new IntPtr(0x0007);

			private bool m_keepEndInView = true;
			private object m_lock = null;
			public MyRTB()
			{
				m_lock = new object();
			}

			protected override void WndProc(ref Message m)
			{
				const int WM_SETFOCUS = 0x0007;
				const int WM_KILLFOCUS = 0x0008;
				const int WM_VSCROLL = 0x0115;
				const int WM_LBUTTONDOWN = 0x0201;
				
				// Clicking in the box, or scrolling anywhere except straight to the bottom, clears
				// m_keepEndInView. A WM_VSCROLL whose wParam is SB_ENDSCROLL sets it again.
				// AppendText keeps the end in view only while the flag is set.
				if (m.Msg == WM_LBUTTONDOWN || (m.Msg == WM_VSCROLL && m.WParam != SB_BOTTOM))
				{
					m_keepEndInView  = false;
				}

				if (m.Msg == WM_VSCROLL && m.WParam == SB_ENDSCROLL)
				{
					m_keepEndInView  = true;
				}

				// While the box is read-only, a WM_SETFOCUS is passed on to the base class as
				// WM_KILLFOCUS. The box then never keeps focus, so no caret shows in the chat
				// history. Clearing ReadOnly brings normal focus back.
				if (m.Msg == WM_SETFOCUS && this.ReadOnly)
				{
					m.Msg = WM_KILLFOCUS;
				}

				base.WndProc (ref m);
			}
		}

		private MyChatEventHandler myEventHandler = null;
		private MyRTB outputBox = null;
		
		private string m_defaultUserName =      Strings.G1000;
		private string m_textMuteMicText =      Strings.G1001;
		private string m_textUnMuteMicText =    Strings.G1002;
		private string m_textMuteMicTitle =     Strings.G1003;
		private string m_textParticipantGiveMicText = Strings.G1004;
		private string m_textParticipantRemoveMicText= Strings.G1005;
		private string m_textParticipantGiveMicTitle = Strings.G1003;
		private string m_textMe =               Strings.G1007;

		private string m_lastLinkClicked = null;

		// The chat mode
		private ChatMode m_ChatMode = ChatMode.NormalChat;

		// The mic on icon
		private Icon m_MicOnIcon = null;
		// The mic off icon
		private Icon m_MicOffIcon = null;
		// The led on icon
		private Icon m_LEDOnIcon = null;
		// The led off icon
		private Icon m_LEDOffIcon = null;
		// The request mic icon
		private Icon m_RequestMicIcon = null;

		// Flag for led False -> off, True -> on
		private bool m_LED = false;

		private System.Windows.Forms.ListBox participantsBox;
		private System.Windows.Forms.Label labelRooms;
		private System.Windows.Forms.Label labelParticipants;
		private System.Windows.Forms.Label labelOutput;
		private System.Windows.Forms.Label labelInput;
		private System.Windows.Forms.ComboBox roomsComboBox;
		private ButtonControl.Button sendButton;
		private System.Windows.Forms.ToolTip tooltip = null;
		private System.Windows.Forms.TextBox inputBox;
		private ButtonControl.Button micButton;

		// The led status label
		private System.Windows.Forms.Label labelMicStatus;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListBox chairmanListBox;
		private System.Windows.Forms.Label labelChairman;
		
		private Participant m_MyParticipant = null;
		private Conference  m_MyConference = null;
		private IUser		m_MyUser = null;

		private ButtonControl.Button m_shareScreenButton;
		private ContextMenuStrip m_copyMenu;
		private ToolStripMenuItem copyToolStripMenuItem;
		
		/// <summary>
		/// The constructor of the user control.
		/// </summary>
		public Chat()
		{
			InitializeComponent();
			inputBox.Text = null;
			outputBox.Text = null;
			roomsComboBox.Enabled = false;
		}

		/// <summary>
		/// Event handler for the Event Chat Handler
		/// </summary>
		public event MyChatEventHandler EventChat
		{
			add 
			{
				myEventHandler += value;  
			}
			remove 
			{
				myEventHandler -= value;
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Called when an event is thrown has been hoocked.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnMyEvent( MyEventArgs e)
		{
			if (myEventHandler != null)
				myEventHandler(this, e);
		}

		private void roomComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			OnMyEvent(new MyEventArgs(EventTypeChat.RoomSelected));
		}

		private void sendButton_EventButton(object sender, ButtonControl.MyEventArgs e)
		{
			// Input that begins with Strings.G1008 is discarded before the emptiness check, so it
			// is never sent.
			if (inputBox.Text.StartsWith(Strings.G1008))
			{
				inputBox.Text = null;
			}
			if (inputBox.Text != null && inputBox.Text.Length > 0)
			{
				OnMyEvent(new MyEventArgs(EventTypeChat.SendButtonClicked));
			}
		}

		private void inputBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (inputBox.Text.StartsWith(Strings.G1008))
			{
				inputBox.Text = null;
			}
			if (inputBox.Text != null && inputBox.Text.Length > 0)
			{
				if (e.KeyCode == System.Windows.Forms.Keys.Enter)
				{
					// Pressing Enter while sending is disabled throws the typed text away and does
					// not keep it for later.
					if (sendButton.Enabled == false)
					{
						// sendButton is disabled, so clear the input box
						inputBox.Text = null;
						return;
					}	
					OnMyEvent(new MyEventArgs(EventTypeChat.SendButtonClicked));
				}
			}
		}

		private void outputBox_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
		{
			m_lastLinkClicked = e.LinkText;
			OnMyEvent(new MyEventArgs(EventTypeChat.LinkClicked));
		}

		private void participantsBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// In NormalChat the box uses DrawMode.Normal and keeps its default sorted text
			// rendering. This handler draws nothing.
			if (m_ChatMode != ChatMode.RoundTable)
				// The list should be sorted alphatecal!
				return;

			// Only owner drawn mode should use this method
			// but because this is multithreaded drawing should
			// sometimes ignored, in such case just return 
			if(e.Index<0)
				return;

			string drawString;
			Rectangle drawingAreaRectangle = new Rectangle(e.Bounds.X,
				e.Bounds.Y , e.Bounds.Width ,e.Bounds.Height);

			StringFormat drawFormat = new StringFormat();
			drawFormat.Alignment = StringAlignment.Center;

			// Obtain reference to item being painted.
			Participant participant = 
				(Participant)((ListBox)sender).Items[e.Index];

			drawString = GetParticipantName(participant);

			e.Graphics.FillRectangle(Brushes.White, 
					drawingAreaRectangle);

			FontStyle fs = FontStyle.Regular;   
			if(participant.Role == Roles.Chairman)
			{
				fs = FontStyle.Bold;
			}

			using (Font font = new Font("Verdana", 8, fs))
			{
				e.Graphics.DrawString(drawString, font,
					Brushes.Black, drawingAreaRectangle, 
					drawFormat);
			}
			drawFormat.Dispose();
			// Only the RequestMicOn and MicOn icons are drawn here. Unlike the chairman list, a
			// muted participant gets no icon.
			switch (participant.AudioMode)
			{
				case AudioModes.RequestMicOn:
					// The icon is drawn at the top-left corner of the item, over the start of the
					// row. The name itself is centred.
					e.Graphics.DrawIcon(m_RequestMicIcon,e.Bounds.X,e.Bounds.Y);
					break;
				case AudioModes.MicOn:
					e.Graphics.DrawIcon(m_MicOnIcon,e.Bounds.X,e.Bounds.Y);
					break;
				default:
					break;
			}
		}

		private void chairmanListBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if (m_ChatMode != ChatMode.RoundTable)
				// The list should be sorted alphatecal!
				return;

			// Only owner drawn mode should use this method
			// but because this is multithreaded drawing should
			// sometimes ignored, in such case just return 
			if(e.Index<0)
				return;

			string drawString = null;
			Rectangle drawingAreaRectangle = new Rectangle(e.Bounds.X,
				e.Bounds.Y , e.Bounds.Width ,e.Bounds.Height);

			StringFormat drawFormat = new StringFormat();
			drawFormat.Alignment = StringAlignment.Center;

			// Obtain reference to item being painted.
			Participant participant = 
				(Participant)((ListBox)sender).Items[e.Index];

			// The local participant's entry shows m_textMe instead of the name.
			if (m_MyParticipant != null && m_MyParticipant.Equals(participant))
			{
				drawString = m_textMe;
			}
			else
			{
				drawString = GetParticipantName(participant);
			}

			e.Graphics.FillRectangle(Brushes.White, 
				drawingAreaRectangle);

			FontStyle fs = FontStyle.Regular;   
			if(participant.Role == Roles.Chairman)
			{
				fs = FontStyle.Bold;
			}

			using (Font font = new Font("Verdana", 8, fs))
			{
				e.Graphics.DrawString(drawString, font,
					Brushes.Black, drawingAreaRectangle, 
					drawFormat);
			}
			drawFormat.Dispose();
			switch (participant.AudioMode)
			{
				case AudioModes.RequestMicOn:
					e.Graphics.DrawIcon(m_RequestMicIcon,e.Bounds.X,e.Bounds.Y);
					break;
				case AudioModes.MicOn:
					e.Graphics.DrawIcon(m_MicOnIcon,e.Bounds.X,e.Bounds.Y);
					break;
				case AudioModes.MicOff:
					e.Graphics.DrawIcon(m_MicOffIcon,e.Bounds.X,e.Bounds.Y);
					break;
				default:
					break;
			}
		}

		private string GetParticipantName(Participant participant)
		{
            // The name comes from the user's state list. participant.User must implement
            // IStateListOwner, or this cast throws.
            return (string)((IStateListOwner)participant.User).StateListInterface.GetProperty(STM.Data.Strings.D1014);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.roomsComboBox = new System.Windows.Forms.ComboBox();
			this.labelRooms = new System.Windows.Forms.Label();
			this.labelParticipants = new System.Windows.Forms.Label();
			this.participantsBox = new System.Windows.Forms.ListBox();
			this.inputBox = new System.Windows.Forms.TextBox();
			this.labelInput = new System.Windows.Forms.Label();
			this.labelOutput = new System.Windows.Forms.Label();
			this.sendButton = new ButtonControl.Button();
			this.tooltip = new System.Windows.Forms.ToolTip(this.components);
			this.micButton = new ButtonControl.Button();
			this.outputBox = new MyRTB();
			this.labelMicStatus = new System.Windows.Forms.Label();
			this.chairmanListBox = new System.Windows.Forms.ListBox();
			this.labelChairman = new System.Windows.Forms.Label();
			this.m_shareScreenButton = new ButtonControl.Button();
			this.m_copyMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_copyMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// roomsComboBox
			// 
			this.roomsComboBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(242)), ((System.Byte)(242)), ((System.Byte)(242)));
			this.roomsComboBox.Location = new System.Drawing.Point(10, 24);
			this.roomsComboBox.Name = "roomsComboBox";
			this.roomsComboBox.Size = new System.Drawing.Size(110, 21);
			this.roomsComboBox.TabIndex = 1;
			this.roomsComboBox.Visible = false;
			this.roomsComboBox.SelectedIndexChanged += new System.EventHandler(this.roomComboBox_SelectedIndexChanged);
			// 
			// labelRooms
			// 
			this.labelRooms.BackColor = System.Drawing.Color.Transparent;
			this.labelRooms.Location = new System.Drawing.Point(10, 8);
			this.labelRooms.Name = "labelRooms";
			this.labelRooms.Size = new System.Drawing.Size(100, 16);
			this.labelRooms.TabIndex = 2;
			this.labelRooms.Visible = false;
			// 
			// labelParticipants
			// 
			this.labelParticipants.BackColor = System.Drawing.Color.Transparent;
			this.labelParticipants.Location = new System.Drawing.Point(10, 74);
			this.labelParticipants.Name = "labelParticipants";
			this.labelParticipants.Size = new System.Drawing.Size(110, 16);
			this.labelParticipants.TabIndex = 3;
			// 
			// participantsBox
			// 
			this.participantsBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(242)), ((System.Byte)(242)), ((System.Byte)(242)));
			this.participantsBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.participantsBox.HorizontalScrollbar = true;
			this.participantsBox.ItemHeight = 16;
			this.participantsBox.Location = new System.Drawing.Point(10, 90);
			this.participantsBox.Name = "participantsBox";
			this.participantsBox.Size = new System.Drawing.Size(110, 20);
			this.participantsBox.Sorted = true;
			this.participantsBox.TabIndex = 4;
			this.participantsBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.participantsBox_MouseDown);
			this.participantsBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.participantsBox_MouseClick);
			// 
			// inputBox
			// 
			this.inputBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(242)), ((System.Byte)(242)), ((System.Byte)(242)));
			this.inputBox.Location = new System.Drawing.Point(10, 192);
			this.inputBox.Multiline = true;
			this.inputBox.Name = "inputBox";
			this.inputBox.Size = new System.Drawing.Size(256, 20);
			this.inputBox.TabIndex = 6;
			this.inputBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputBox_KeyDown);
			// 
			// labelInput
			// 
			this.labelInput.BackColor = System.Drawing.Color.Transparent;
			this.labelInput.Location = new System.Drawing.Point(10, 176);
			this.labelInput.Name = "labelInput";
			this.labelInput.Size = new System.Drawing.Size(202, 13);
			this.labelInput.TabIndex = 7;
			// 
			// labelOutput
			// 
			this.labelOutput.BackColor = System.Drawing.Color.Transparent;
			this.labelOutput.Location = new System.Drawing.Point(128, 8);
			this.labelOutput.Name = "labelOutput";
			this.labelOutput.Size = new System.Drawing.Size(74, 16);
			this.labelOutput.TabIndex = 8;
			// 
			// sendButton
			// 
			this.sendButton.ButtonImage = null;
			this.sendButton.ButtonText = "";
			this.sendButton.Enabled = true;
			this.sendButton.Location = new System.Drawing.Point(285, 198);
			this.sendButton.Name = "sendButton";
			this.sendButton.Size = new System.Drawing.Size(10, 10);
			this.sendButton.TabIndex = 9;
			this.sendButton.Tooltip = "";
			this.sendButton.Visible = true;
			this.sendButton.EventButton += new ButtonControl.MyEventHandler(this.sendButton_EventButton);
			// 
			// micButton
			// 
			this.micButton.ButtonImage = null;
			this.micButton.ButtonText = "";
			this.micButton.Enabled = true;
			this.micButton.Location = new System.Drawing.Point(330, 173);
			this.micButton.Name = "micButton";
			this.micButton.Size = new System.Drawing.Size(10, 10);
			this.micButton.TabIndex = 11;
			this.micButton.Tooltip = "";
			this.micButton.Visible = true;
			this.micButton.EventButton += new ButtonControl.MyEventHandler(this.ParticipantAudioModeToggle);
			// 
			// outputBox
			// 
			this.outputBox.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
			this.outputBox.Location = new System.Drawing.Point(128, 24);
			this.outputBox.Name = "outputBox";
			this.outputBox.ReadOnly = true;
			this.outputBox.ContextMenuStrip = this.m_copyMenu;
			this.outputBox.Size = new System.Drawing.Size(221, 147);
			this.outputBox.TabIndex = 10;
			this.outputBox.Text = "";
			this.outputBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.outputBox_LinkClicked);
			// 
			// labelMicStatus
			// 
			this.labelMicStatus.BackColor = System.Drawing.Color.Transparent;
			this.labelMicStatus.Location = new System.Drawing.Point(259, 5);
			this.labelMicStatus.Name = "labelMicStatus";
			this.labelMicStatus.Size = new System.Drawing.Size(46, 16);
			this.labelMicStatus.TabIndex = 12;
			this.labelMicStatus.Text = " - MICRO is ON";
			this.labelMicStatus.Visible = false;
			// 
			// chairmanListBox
			// 
			this.chairmanListBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(242)), ((System.Byte)(242)), ((System.Byte)(242)));
			this.chairmanListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.chairmanListBox.HorizontalScrollbar = true;
			this.chairmanListBox.ItemHeight = 16;
			this.chairmanListBox.Location = new System.Drawing.Point(10, 27);
			this.chairmanListBox.Name = "chairmanListBox";
			this.chairmanListBox.Size = new System.Drawing.Size(110, 20);
			this.chairmanListBox.Sorted = true;
			this.chairmanListBox.TabIndex = 14;
			this.chairmanListBox.Visible = false;
			this.chairmanListBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chairmanListBox_MouseClick);
			this.chairmanListBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chairmanListBox_MouseDown);
			// 
			// labelChairman
			// 
			this.labelChairman.BackColor = System.Drawing.Color.Transparent;
			this.labelChairman.Location = new System.Drawing.Point(10, 11);
			this.labelChairman.Name = "labelChairman";
			this.labelChairman.Size = new System.Drawing.Size(110, 16);
			this.labelChairman.TabIndex = 13;
			this.labelChairman.Text = "My Chairman:";
			this.labelChairman.Visible = false;
			// 
			// m_shareScreenButton
			// 
			this.m_shareScreenButton.ButtonImage = null;
			this.m_shareScreenButton.ButtonText = "Share Screen";
			this.m_shareScreenButton.Visible = true;
			this.m_shareScreenButton.Location = new System.Drawing.Point(13, 152);
			this.m_shareScreenButton.Name = "m_shareScreenButton";
			this.m_shareScreenButton.Size = new System.Drawing.Size(10, 10);
			this.m_shareScreenButton.Enabled = true;
			this.m_shareScreenButton.TabIndex = 15;
			this.m_shareScreenButton.Tooltip = "";
			this.m_shareScreenButton.EventButton += new ButtonControl.MyEventHandler(this.m_shareScreenButton_EventButton);
			// 
			// m_copyMenu
			// 
			this.m_copyMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem});
			this.m_copyMenu.Name = "contextMenu";
			this.m_copyMenu.Size = new System.Drawing.Size(153, 48);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.copyToolStripMenuItem.Text = "Copy";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// Chat
			// 
			this.Controls.Add(this.chairmanListBox);
			this.Controls.Add(this.labelChairman);
			this.Controls.Add(this.m_shareScreenButton);
			this.Controls.Add(this.labelMicStatus);
			this.Controls.Add(this.micButton);
			this.Controls.Add(this.outputBox);
			this.Controls.Add(this.sendButton);
			this.Controls.Add(this.labelOutput);
			this.Controls.Add(this.labelInput);
			this.Controls.Add(this.inputBox);
			this.Controls.Add(this.participantsBox);
			this.Controls.Add(this.labelParticipants);
			this.Controls.Add(this.labelRooms);
			this.Controls.Add(this.roomsComboBox);
			this.Name = "Chat";
			this.Size = new System.Drawing.Size(359, 220);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Chat_Paint);
			this.m_copyMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region External interface

		/// <summary>
		/// Used to tell the Chat user control where to be 
		/// displayed in the screen.
		/// </summary>
		/// <param name="point">point of the upper left corner of the Chat.</param>
		public void Show(System.Drawing.Point point)
		{
			Location = point;
			Show();
		}

		/// <summary>
		/// Used to change the background of the Chat user control.
		/// </summary>
		/// <param name="image">An System.Drawing.Image object.</param>
		public void SetBackgroundImage(System.Drawing.Image image)
		{
			if (image == null)
				return;
			this.BackgroundImage = image;
			this.Size = new System.Drawing.Size(image.Width,image.Height);
		}

		/// <summary>
		/// Used to change the language of Chat.
		/// </summary>
		/// <param name="control">control to be localized</param>
		/// <param name="text">new control text</param>
		public void SetText(ControlType control, string text) 
		{
			// Null or empty text leaves the current value unchanged, so the built-in defaults from
			// Strings survive.
			if (null == text || String.Empty == text)
				return;

			switch(control)
			{
				case ControlType.LabelRooms:
					labelRooms.Text = text;
					break;
				case ControlType.LabelParticipants:
					labelParticipants.Text = text;
					break;
				case ControlType.LabelChairman:
					labelChairman.Text = text;
					break;
				case ControlType.LabelInput:
					labelInput.Text = text;
					break;
				case ControlType.LabelOutput:
					labelOutput.Text = text;
					break;
				case ControlType.ButtonSend:
					sendButton.ButtonText = text;
					break;
				case ControlType.DefaultUserName:
					m_defaultUserName = text;
					break;
				case ControlType.TextMuteMicText:
					m_textMuteMicText = text;
					break;
				case ControlType.TextUnMuteMicText:
					m_textUnMuteMicText = text;
					break;
				case ControlType.TextMuteMicTitle:
					m_textMuteMicTitle = text;
					break;
				case ControlType.TextParticipantGiveMicText:
					m_textParticipantGiveMicText = text;
					break;
				case ControlType.TextParticipantRemoveMicText:
					m_textParticipantRemoveMicText = text;
					break;
				case ControlType.TextParticipantGiveMicTitle:
					m_textParticipantGiveMicTitle = text;
					break;
				case ControlType.TextMe:
					m_textMe = text;
					break;
			}
		}

		/// <summary>
		/// The four images are passed to the button in the order given. ButtonSend also restyles
		/// the share-screen button, and both the send and mic buttons start disabled after their
		/// images are set.
		/// </summary>
		public void SetControlImage(ControlType control, Image i1, Image i2, Image i3, Image i4)
		{
			Image[] images = { i1, i2, i3, i4 };
			switch(control)
			{
				case ControlType.ButtonSend:
					sendButton.SetImages(images);
					sendButton.Enabled = false;
					sendButton.SetProperty(ButtonControl.ButtonProperty.IsUsingResourceImages, true);
					m_shareScreenButton.SetImages(images);
					m_shareScreenButton.ButtonText = "Share Screen";
					// Trim returns a new string, and the result is not used here.
					m_shareScreenButton.ButtonText.Trim();
					m_shareScreenButton.SetProperty(ButtonControl.ButtonProperty.IsUsingResourceImages, true);
					break;
				case ControlType.ButtonRequestMic:
					this.micButton.SetImages(images);
					this.micButton.Enabled = false;
					this.micButton.SetProperty(ButtonControl.ButtonProperty.IsUsingResourceImages, true);
					break;
			}
		}

		/// <summary>
		/// Used set the tooltip to the control of Chat.
		/// </summary>
		/// <param name="control">control to set the tooltip</param>
		/// <param name="text">text of the tooltip</param>
		public void SetTooltip(ControlType control, string text)
		{
			switch(control)
			{
				case ControlType.ComboBoxRooms:
					tooltip.SetToolTip(roomsComboBox, text);
					break;
				case ControlType.ListBoxParticipants:
					tooltip.SetToolTip(participantsBox, text);
					break;
				case ControlType.TextBoxInput:
					tooltip.SetToolTip(inputBox, text);
					break;
				case ControlType.ListBoxOutput:
					tooltip.SetToolTip(outputBox, text);
					break;
				case ControlType.ButtonSend:
					sendButton.Tooltip = text;
					break;
				case ControlType.ButtonRequestMic:
					micButton.Tooltip = text;
					break;
			}
		}

		/// <summary>
		/// Clears the chat message from the Chat text input.
		/// </summary>
		public void ClearChatMessage()
		{
			inputBox.Text = null;
		}

		/// <summary>
		/// Used to get the selected room.
		/// </summary>
		public System.Object SelectedRoom
		{
			get
			{	
				return roomsComboBox.SelectedItem;
			}
		}
		
		/// <summary>
		/// Used to add a room to the Chat control.
		/// </summary>
		/// <param name="roomName">name of the room</param>
		public void AddRoom(string roomName) 
		{
			// The same room name is never added twice. The combo box is enabled once the first
			// room arrives.
			if (roomName != null && roomsComboBox != null)
			{
				roomsComboBox.BeginUpdate();
				if (!roomsComboBox.Items.Contains(roomName))
				{
					roomsComboBox.Items.Add(roomName);
				}
				roomsComboBox.EndUpdate();
				roomsComboBox.Enabled = true;
			}
		}

		/// <summary>
		/// Used to add a message to the Chat output.
		/// </summary>
		/// <param name="message">message to be added in the format of "user_name: user_message"</param>
		public void AddChatMessage(string message)
		{
            // Every message ends with a line break, so the next message starts on a new line.
            outputBox.AppendText(message + Environment.NewLine, true);
		}

		/// <summary>
		/// Clears all the messages on the Chat output.
		/// </summary>
		public void ClearChatWindow()
		{
			outputBox.Clear();
		}

		/// <summary>
		/// Clears the participant list.
		/// </summary>
		public void ClearChatParticipants()
		{
			participantsBox.Items.Clear();
		}

		/// <summary>
		/// Used to add users to the participant list. 
		/// </summary>
		/// <param name="userNameList">list of user names</param>
		public void AddChatParticipantList(string[] userNameList)
		{
			// A null entry is shown under m_defaultUserName. These entries are strings, not
			// Participant objects.
			if (userNameList != null)
			{
				foreach(string name in userNameList)
				{
					if(name != null)
					{
						participantsBox.Items.Add(name);
					}
					else
					{
						participantsBox.Items.Add(m_defaultUserName);
					}
				}
			}			
		}

		public bool UpdateParticipantRole(Participant participant)
		{
	
			// The participant moves between the two lists according to its new role. A chairman
			// replaces the previous chairman entry.
			switch (participant.Role)
			{
				case Roles.Chairman:
					participantsBox.Items.Remove(participant);
					chairmanListBox.Items.Clear();
					chairmanListBox.Items.Add(participant);
					break;
				case Roles.Participant:
					chairmanListBox.Items.Remove(participant);
					participantsBox.Items.Add(participant);
					break;
			}
			// Returns false, and skips the repaint, until the local participant has been seen by
			// AddChatParticipant.
			if (m_MyParticipant == null)
				return false;
			{
				switch(m_MyParticipant.Role)
				{
					case Roles.Chairman:
						// The chairman controls his own mic by clicking his entry in the chairman
						// list, so the request button is hidden for him.
						micButton.Visible = false;
						break;
					case Roles.Participant:
						micButton.Visible = true;
						break;
				}
			}
			this.Invalidate(true);
			return true;
		}

		public void UpdateParticipantAudioMode()
		{
			if (m_MyParticipant == null)
				return;
			switch (m_MyParticipant.AudioMode)
			{
				// Both MicOff and RequestMicOn leave the button enabled. In RequestMicOn a second
				// press cancels the request; see ParticipantAudioModeToggle.
				case AudioModes.MicOff:
				case AudioModes.RequestMicOn:
					m_LED = false;
					labelMicStatus.Visible = false;
					micButton.Enabled = true;
					break;
				case AudioModes.MicOn:
					m_LED = true;
					labelMicStatus.Visible = true;
					// While the mic is on, the button is disabled. ParticipantAudioModeToggle
					// therefore ignores MicOn.
					micButton.Enabled = false;
					break;
			}
			this.Invalidate(true);
		}

		/// <summary>
		/// Used to add participants in the conference
		/// </summary>
		/// <param name="participant">Participant to be added to the list</param>
		public void AddChatParticipant(Participant participant, STM.Objects.IUser myUser)
		{
			if (participant == null)
			{
				return;
			}
			// Check if this is me
			if (participant.User.Equals(myUser))
			{
				// The local participant is recorded before the duplicate check. A repeated add of
				// an existing item still sets m_MyParticipant.
				m_MyParticipant = participant;
			}
			
			// Check if it is already at the list
			if (participantsBox.Items.Contains(participant) ||
				chairmanListBox.Items.Contains(participant))
			{
				return;
			}

			// Add it to the correct list depending on participant's role
			if (participant.Role == Roles.Chairman)
			{
				// Only one chairman is shown. A new chairman replaces whoever was in the list
				// before.
				chairmanListBox.Items.Clear();
				chairmanListBox.Items.Add(participant);
			}
			else if (participant.Role == Roles.Participant)
			{
				participantsBox.Items.Add(participant);
			}
			// The audio mode is refreshed only when the participant is actually added to a list. A
			// duplicate returns early, and a role other than Chairman or Participant still reaches
			// this call.
			UpdateParticipantAudioMode();
		}

		/// <summary>
		/// Remove a participant from the chat
		/// </summary>
		/// <param name="participant">participant to remove</param>
		public void RemoveChatParticipant(object participant, STM.Objects.IUser myUser)
		{
			if (participant == null)
				return;

			// Only the participants list is searched. A participant shown in the chairman list
			// stays there.
			participantsBox.Items.Remove(participant);
		}
		
		/// <summary>
		/// Sets variables of the chat or get variables
		/// </summary>
		/// <param name="command">Type of command</param>
		/// <param name="obj">The object to use</param>
		public void SetCommand(ChatCommandType command, object obj)
		{
			switch(command)
			{
				case ChatCommandType.ChatMode:
					// obj must be a ChatMode. Any other type makes this cast throw. A mode that is
					// neither NormalChat nor RoundTable is stored but changes no layout.
					m_ChatMode = (ChatMode)obj;
					switch (m_ChatMode)
					{
						case ChatMode.NormalChat: 
							// Hide chairman list stuff (title and list box)
							labelChairman.Visible = false;
							chairmanListBox.Visible = false;
							// Set the location of the labels and list boxes
							labelParticipants.Location = new Point(10,8);
							participantsBox.Location = new Point(10,25);
							participantsBox.Size = new Size(participantsBox.Size.Width,132);
							// Hide My mic/LED status label
							labelMicStatus.Visible = false;
							// Not drawable (normal mode shows doesn't have participants' status icons)
							participantsBox.DrawMode = 	System.Windows.Forms.DrawMode.Normal;
							// Hide MY microphone buttom, doesn't work in this mode
							micButton.Visible = false;
							// Removing a handler that was never added does nothing. Switching to
							// NormalChat first, or twice in a row, is therefore harmless.
							try
							{
								chairmanListBox.DrawItem -= new System.Windows.Forms.DrawItemEventHandler(this.chairmanListBox_DrawItem);
							}
							catch(System.Exception)
							{
							}
							try
							{
								participantsBox.DrawItem -= new System.Windows.Forms.DrawItemEventHandler(this.participantsBox_DrawItem);
							}
							catch(System.Exception)
							{
							}
							break;
						case ChatMode.RoundTable: 
							// Set the position of the labels and list boxes
							labelChairman.Location = new Point(10,8);
							chairmanListBox.Location = new Point(10,24);
							labelParticipants.Location = new Point(10,44);
							participantsBox.Location = new Point(10,60);
							participantsBox.Size = new Size(participantsBox.Size.Width,96);
							// Show chairman list stuff (title and list box)
							labelChairman.Visible = true;
							labelChairman.Show();
							chairmanListBox.Visible = true;
							chairmanListBox.Show();
							chairmanListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
							// Each switch to RoundTable adds another handler and nothing removes
							// the extra ones, so repeated switches draw each item more than once.
							// A switch to NormalChat removes only one subscription from each list.
							chairmanListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.chairmanListBox_DrawItem);
							// Enable MY microphone buttom
							micButton.Enabled = true;
							// Set the draw mode to draw the items (with mic on/off icons beside them)
							participantsBox.DrawMode = 	System.Windows.Forms.DrawMode.OwnerDrawFixed;
							participantsBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.participantsBox_DrawItem);
							break;
					}
					break;
				case ChatCommandType.SetMicIcon:
					m_MicOnIcon = (Icon) obj;
					break;
				case ChatCommandType.SetMuteMicIcon:
					m_MicOffIcon = (Icon) obj;
					break;
				case ChatCommandType.SetLED_OFF_Icon:
					m_LEDOffIcon = (Icon) obj;
					break;
				case ChatCommandType.SetLED_ON_Icon:
					m_LEDOnIcon = (Icon) obj;
					break;
				case ChatCommandType.SetRequestMicIcon:
					m_RequestMicIcon = (Icon) obj;
					break;
				case ChatCommandType.SetConference:
				{
					m_MyConference = (Conference) obj;
					if(null != m_MyConference)
					{
						// Participants are added with the m_MyUser current at this moment.
						// SetMyUser must come before SetConference, or the local participant is
						// not recognised and m_MyParticipant stays null.
						for(int i = 0; i < m_MyConference.Participants.Count; ++i)
						{
							AddChatParticipant(m_MyConference.Participants[i], this.m_MyUser);
						}
					}
					break;
				}
				case ChatCommandType.SetMyUser:
					m_MyUser = (IUser) obj;
					break;
			}
		}

		/// <summary>
		/// Sets variables of the chat or get variables
		/// </summary>
		/// <param name="command">Type of command</param>
		public void SetCommand(ChatCommandType command)
		{
			switch(command)
			{
				case ChatCommandType.Enable:
					sendButton.Enabled = true;
					break;
				case ChatCommandType.Disable:
					sendButton.Enabled = false;
					break;
				case ChatCommandType.FocusToInput:
					inputBox.Focus();
					break;
			}
		}
        
		/// <summary>
		/// Gets properties of the chat
		/// </summary>
		/// <param name="property">Type of property</param>
		public string GetProperty(ChatProperty property)
		{
			switch(property)
			{
				// Get the text typed in the inputBox
				case ChatProperty.Text:
					// Reading Text clears the input box. A second read returns an empty value, so
					// the text is fetched once per send.
					string ret = inputBox.Text;
					inputBox.Text = null;
					return ret;
				// Get the description of the output Link
				// was last clicked so far
				case ChatProperty.LinkClicked:
					return m_lastLinkClicked;
			}
			return null;
		}
		#endregion

		private void Chat_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (m_ChatMode != ChatMode.RoundTable)
			{
				return;
			}
			// The LED icon is painted directly on the control, 40 pixels right of the status
			// label. UpdateParticipantAudioMode invalidates the control so this runs again when
			// m_LED changes.
			if(m_LED)
			{
				e.Graphics.DrawIcon(m_LEDOnIcon, labelMicStatus.Location.X + 40 , labelMicStatus.Location.Y);
			}
		}

		/// <summary>
		/// Event handler for the microphone button event
		/// Send a event to the chat client to know if it
		/// was a user asking for floor, setting off the mic
		/// or user requesting to cancel his/her request to the floor
		/// </summary>
		/// <param name="sender">Object sending the event</param>
		/// <param name="e">event arguments</param>
		private void ParticipantAudioModeToggle(object sender, ButtonControl.MyEventArgs e)
		{
			//Check if my participant (me) was initialized
			if (m_MyParticipant == null)
			{
				return;
			}
			// Only a participant can use this button
			if (m_MyParticipant.Role != Roles.Participant)
			{
				return;
			}
			// Check my status before the button was pressed and call event
			// accordingly
			switch (m_MyParticipant.AudioMode)
			{
				case AudioModes.RequestMicOn:
					// I requested mic and toogled the button again, so
					// fire stop talking event
					OnMyEvent(new MyEventArgs(EventTypeChat.AskForFloorRequestCancelled));
					break;
				case AudioModes.MicOff:
					// I just want to talk, fire ask for floor event
					OnMyEvent(new MyEventArgs(EventTypeChat.AskForFloorRequested));
					break;
				case AudioModes.MicOn:
					// This situation occurs when there is a delay between
					// the server response and the ownership change, 
					// so don't do anything
					break;
				default:
					break;
			}
		}

		// Event handlers required to detection of double-clicks on a diferent part of the form. Avoid problems with different selecions (multi selection)
		private void participantsBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (participantsBox.SelectionMode != SelectionMode.None)
			{
				// Selection follows the point pressed, and is cleared when the press is below the
				// last item. The click handler then reads the row the user actually pressed.
				participantsBox.SelectedIndex = participantsBox.IndexFromPoint(e.Location);
			}
		}

		private void chairmanListBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (chairmanListBox.SelectionMode != SelectionMode.None)
			{
				chairmanListBox.SelectedIndex = chairmanListBox.IndexFromPoint(e.Location);
			}
		}

		private void chairmanListBox_MouseClick(object sender, MouseEventArgs e)
		{
			if (m_MyParticipant == null)
			{
				return;
			}
			// Only the chairman can toggle his own mic. The answer is written straight to
			// AudioMode on his Participant and raises no EventChat event.
			if (m_MyParticipant.Role != Roles.Chairman)
			{
				return;
			}
			switch(m_MyParticipant.AudioMode)
			{
				case AudioModes.MicOn:
					if(System.Windows.Forms.MessageBox.Show(this, 
						this.m_textMuteMicText , 
						this.m_textMuteMicTitle,
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						m_MyParticipant.AudioMode = AudioModes.MicOff;
					}
					break;
				case AudioModes.MicOff:
					if(System.Windows.Forms.MessageBox.Show(this, 
						this.m_textUnMuteMicText, 
						this.m_textMuteMicTitle,
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						m_MyParticipant.AudioMode = AudioModes.MicOn;
					}
					break;
			}
		}

		private void participantsBox_MouseClick(object sender, MouseEventArgs e)
		{
			if (m_MyParticipant == null)
			{
				return;
			}
			if (m_MyParticipant.Role != Roles.Chairman)
			{
				return;
			}
			// A click on empty space leaves SelectedIndex at -1, because MouseDown already set it
			// from the click point.
			if (participantsBox.SelectedIndex < 0)
			{
				// No item is selected
				return;
			}
			Participant selectedParticipant = (Participant)participantsBox.Items[participantsBox.SelectedIndex];
			if (selectedParticipant == null)
			{
				return;
			}
			switch(selectedParticipant.AudioMode)
			{
				// A pending floor request is granted without asking for confirmation.
				case AudioModes.RequestMicOn:
					// m_MyConference is set only through SetConference. Before that call, this
					// line throws.
					m_MyConference.SetActiveSpeaker(selectedParticipant, true);
					break;
				case AudioModes.MicOff:
					if(System.Windows.Forms.MessageBox.Show(this, 
						m_textParticipantGiveMicText.Replace("%PARTICIPANT_NAME%", GetParticipantName(selectedParticipant)), 
						this.m_textParticipantGiveMicTitle,
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						m_MyConference.SetActiveSpeaker(selectedParticipant, true);
					}
					break;
				case AudioModes.MicOn:
					if(System.Windows.Forms.MessageBox.Show(this, 
						m_textParticipantRemoveMicText.Replace("%PARTICIPANT_NAME%", GetParticipantName(selectedParticipant)), 
						this.m_textParticipantGiveMicTitle,
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						// Withdrawing the floor makes the chairman the active speaker again,
						// instead of muting the participant directly.
						m_MyConference.SetActiveSpeaker(m_MyParticipant, true);
					}
					break;
			}
		}

        private void m_shareScreenButton_EventButton(object sender, ButtonControl.MyEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                                {
                                    WorkingDirectory=System.Environment.CurrentDirectory,
                                    FileName=System.Environment.SystemDirectory+@"\notepad.exe",
                                    UseShellExecute=true,
                                });
        }

		private void copyToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			outputBox.Copy();
		}
	}
}
