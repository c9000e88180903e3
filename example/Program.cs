/*
 * Runs a sample host that puts one chat control, skinned with plain generated images and icons, on
 * a form and starts the message loop. Main reads the command-line switches, sets every label,
 * tooltip, button image and participant icon, and then builds a small conference. Only after that
 * does it hand the user, the conference and the chat mode to the control, enable it and subscribe
 * to its events. The control and the local participant are kept in static fields so that the event
 * handler can append messages and change the local participant's audio mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ChatControl;
using RoundTableLogic;

namespace ChatExample
{
	/// <summary>
	/// A host that puts one Chat on a form.
	/// Usage: ChatExample.exe [chairman|participant] [roundtable|normal]
	/// </summary>
	public static class Program
	{
		private static Chat m_chat;
		private static Participant m_me;

		[STAThread]
		public static void Main(string[] args)
		{
			// Switches are matched as whole arguments, in any order. With no arguments, or with
			// "participant roundtable", the local user is an ordinary participant in RoundTable
			// mode.
			bool chairman = Array.IndexOf(args, "chairman") >= 0;
			ChatMode mode = Array.IndexOf(args, "normal") >= 0 ? ChatMode.NormalChat : ChatMode.RoundTable;

			Application.EnableVisualStyles();
			Form form = new Form();
			form.Text = "Chat example";
			form.ClientSize = new Size(380, 230);
			m_chat = new Chat();
			form.Controls.Add(m_chat);
			// The image matches the form's client size, and setting a background image sizes the
			// chat to that image, so the control fills the form.
			m_chat.SetBackgroundImage(MakeImage(380, 230, Color.AliceBlue));

			m_chat.SetText(ControlType.LabelParticipants, "Participants:");
			m_chat.SetText(ControlType.LabelChairman, "Chairman:");
			m_chat.SetText(ControlType.LabelInput, "Your message:");
			m_chat.SetText(ControlType.LabelOutput, "Chat:");
			m_chat.SetText(ControlType.DefaultUserName, "Guest");
			m_chat.SetText(ControlType.TextMe, "Me");
			m_chat.SetText(ControlType.TextMuteMicText, "Turn your microphone off?");
			m_chat.SetText(ControlType.TextUnMuteMicText, "Turn your microphone on?");
			m_chat.SetText(ControlType.TextMuteMicTitle, "Microphone");
			m_chat.SetText(ControlType.TextParticipantGiveMicText, "Give the floor to %PARTICIPANT_NAME%?");
			m_chat.SetText(ControlType.TextParticipantRemoveMicText, "Take the floor back from %PARTICIPANT_NAME%?");
			m_chat.SetText(ControlType.TextParticipantGiveMicTitle, "Floor");
			m_chat.SetTooltip(ControlType.ButtonSend, "Send the message");
			m_chat.SetTooltip(ControlType.ButtonRequestMic, "Ask for the floor");
			m_chat.SetTooltip(ControlType.TextBoxInput, "Type a message and press Enter");
			m_chat.SetTooltip(ControlType.ListBoxParticipants, "The participants");
			m_chat.SetTooltip(ControlType.ListBoxOutput, "The chat history");

			Image send = MakeImage(86, 22, Color.LightSteelBlue);
			// The same image serves all four button states, and the button takes the image's size;
			// its caption is set afterwards.
			m_chat.SetControlImage(ControlType.ButtonSend, send, send, send, send);
			m_chat.SetText(ControlType.ButtonSend, "Send");
			Image mic = MakeImage(24, 22, Color.LightGreen);
			m_chat.SetControlImage(ControlType.ButtonRequestMic, mic, mic, mic, mic);

			// These icons mark each participant's audio mode in the owner-drawn round-table lists.
			// MakeIcon scales each system icon to 16 by 16 pixels.
			m_chat.SetCommand(ChatCommandType.SetMicIcon, MakeIcon(SystemIcons.Information));
			m_chat.SetCommand(ChatCommandType.SetMuteMicIcon, MakeIcon(SystemIcons.Error));
			m_chat.SetCommand(ChatCommandType.SetRequestMicIcon, MakeIcon(SystemIcons.Question));
			m_chat.SetCommand(ChatCommandType.SetLED_ON_Icon, MakeIcon(SystemIcons.Exclamation));

			User myUser = new User("Dana");
			m_me = new Participant(myUser, chairman ? Roles.Chairman : Roles.Participant, AudioModes.MicOff);
			Conference conference = new Conference();
			// When the local user is not chairman, another member takes the chair so that the
			// chairman list has an entry.
			if (!chairman)
			{
				conference.Participants.Add(new Participant(new User("Alice"), Roles.Chairman, AudioModes.MicOff));
			}
			conference.Participants.Add(new Participant(new User("Bob"), Roles.Participant, AudioModes.MicOn));
			conference.Participants.Add(new Participant(new User("Carol"), Roles.Participant, AudioModes.RequestMicOn));
			conference.Participants.Add(m_me);
			foreach (Participant participant in conference.Participants)
			{
				// Any audio-mode change repaints the lists. That covers changes made in
				// Chat_EventChat below and those made when a chairman hands over the floor.
				participant.AudioModeChanged += delegate { m_chat.UpdateParticipantAudioMode(); };
			}

			// The user is given before the conference, the same order the tests use when they fill
			// the lists. The same User object also backs the local Participant.
			m_chat.SetCommand(ChatCommandType.SetMyUser, myUser);
			m_chat.SetCommand(ChatCommandType.SetConference, conference);
			m_chat.SetCommand(ChatCommandType.ChatMode, mode);
			m_chat.SetCommand(ChatCommandType.Enable);
			m_chat.AddChatMessage("Welcome! The agenda: http://www.example.org/agenda (one page).");
			m_chat.EventChat += Chat_EventChat;

			Application.Run(form);
		}

		/// <summary>
		/// Fills a bitmap of the given size with one colour and draws a one-pixel grey border. The
		/// outline is drawn at width - 1 and height - 1 because an outline covers one pixel more
		/// than its size. The bitmap is returned undisposed for the control to keep.
		/// </summary>
		private static Image MakeImage(int width, int height, Color color)
		{
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(color);
				graphics.DrawRectangle(Pens.Gray, 0, 0, width - 1, height - 1);
			}
			return bitmap;
		}

		/// <summary>
		/// Scales the given icon into a 16 by 16 bitmap and builds a new Icon from that bitmap's
		/// icon handle.
		/// </summary>
		private static Icon MakeIcon(Icon icon)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.DrawIcon(icon, new Rectangle(0, 0, 16, 16));
			}
			return Icon.FromHandle(bitmap.GetHicon());
		}

		/// <summary>
		/// Logs every chat event to the console and acts on some of them; the other event types are
		/// only logged.
		/// </summary>
		private static void Chat_EventChat(object sender, MyEventArgs e)
		{
			Console.WriteLine(e.EventType);
			switch (e.EventType)
			{
				case EventTypeChat.SendButtonClicked:
					// The chat has already emptied its input box, so the sent text is read through
					// GetProperty and echoed with a fixed name prefix.
					m_chat.AddChatMessage("Dana: " + m_chat.GetProperty(ChatProperty.Text).Trim());
					break;
				case EventTypeChat.LinkClicked:
					Console.WriteLine(m_chat.GetProperty(ChatProperty.LinkClicked));
					break;
				case EventTypeChat.AskForFloorRequested:
					// The mic button raises AskForFloorRequested while the local audio mode is
					// MicOff, and AskForFloorRequestCancelled while it is RequestMicOn. Changing
					// the mode here repaints the lists through AudioModeChanged. It also makes the
					// next click raise the other event.
					m_me.AudioMode = AudioModes.RequestMicOn;
					break;
				case EventTypeChat.AskForFloorRequestCancelled:
					m_me.AudioMode = AudioModes.MicOff;
					break;
				case EventTypeChat.RoomSelected:
					Console.WriteLine(m_chat.SelectedRoom);
					break;
			}
		}
	}
}
