/*
 * Tests the chat control by driving it as a host and a user would. Each test gets its own
 * instance, with a new form and control that are shown in the constructor and disposed afterwards.
 * The control's child controls are looked up by name, and protected key, mouse and link handlers
 * are called through reflection to simulate input. Every EventChat event type is recorded in order
 * for the asserts to check. JoinConference builds a four-member conference before the role and
 * round-table tests. Solid-colour icons let pixel sampling tell which icon was drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RoundTableLogic;
using STM.Data;
using STM.Objects;
using Xunit;

namespace ChatControl.Tests
{
	/// <summary>
	/// The user the host hands in: its name is kept in its state list.
	/// </summary>
	public class TestUser : IUser, IStateListOwner, IStateList
	{
		private readonly string m_name;

		public TestUser(string name)
		{
			m_name = name;
		}

		public IStateList StateListInterface
		{
			get { return this; }
		}

		public object GetProperty(string key)
		{
			// Answers only the name key; every other key yields null.
			return key == STM.Data.Strings.D1014 ? m_name : null;
		}
	}

	/// <summary>
	/// Drives one Chat on a shown form as a host and a user do.
	/// </summary>
	public sealed class ChatTests : IDisposable
	{
		private readonly Form m_form = new Form();
		private readonly Chat m_chat = new Chat();
		private readonly List<EventTypeChat> m_events = new List<EventTypeChat>();
		private Participant m_chairman;
		private Participant m_speaker;
		private Participant m_requester;
		private Participant m_me;

		public ChatTests()
		{
			m_form.Controls.Add(m_chat);
			// Records only the event type, in the order the events arrive.
			m_chat.EventChat += (sender, e) => m_events.Add(e.EventType);
			// Showing the form creates the window handles that the focus checks, item rectangles
			// and DrawToBitmap calls rely on.
			m_form.Show();
		}

		public void Dispose()
		{
			m_form.Dispose();
		}

		private T Child<T>(string name) where T : Control
		{
			// Looks up a direct child of the chat by its Name. An absent name gives null, and a
			// child of another type makes the cast throw.
			return (T)m_chat.Controls[name];
		}

		private static void Raise(Control control, string method, EventArgs e)
		{
			// Finds the non-public instance method whose single parameter has exactly the
			// event-args type passed in, for example OnKeyDown for KeyEventArgs, and calls it.
			control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null)
				.Invoke(control, new object[] { e });
		}

		private void Type(string text)
		{
			Child<TextBox>("inputBox").Text = text;
			// Sets the text first and then delivers an Enter key press, the same as typing and
			// pressing Enter.
			Raise(Child<TextBox>("inputBox"), "OnKeyDown", new KeyEventArgs(Keys.Enter));
		}

		private void ClickItem(ListBox list, object item)
		{
			Rectangle bounds = list.GetItemRectangle(list.Items.IndexOf(item));
			// The press lands 20 pixels right of and 2 pixels below the item's top-left corner.
			// Mouse-down is raised before mouse-click, as in a real click.
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, bounds.X + 20, bounds.Y + 2, 0);
			Raise(list, "OnMouseDown", e);
			Raise(list, "OnMouseClick", e);
		}

		/// <summary>
		/// A conference of a chairman, a speaker, one with a pending request and me.
		/// </summary>
		private Conference JoinConference(Roles myRole, ChatMode mode)
		{
			TestUser myUser = new TestUser("Dana");
			Conference conference = new Conference();
			m_me = new Participant(myUser, myRole, AudioModes.MicOff);
			m_chairman = myRole == Roles.Chairman ? m_me : new Participant(new TestUser("Ann"), Roles.Chairman, AudioModes.MicOff);
			m_speaker = new Participant(new TestUser("Bob"), Roles.Participant, AudioModes.MicOn);
			m_requester = new Participant(new TestUser("Carl"), Roles.Participant, AudioModes.RequestMicOn);
			// When the local user is chairman, m_chairman and m_me are the same object, and
			// Distinct keeps it only once. That case gives three members instead of four.
			conference.Participants.AddRange(new[] { m_chairman, m_speaker, m_requester, m_me }.Distinct());
			// The user is set before the conference, so the control knows the local user when it
			// fills the lists.
			m_chat.SetCommand(ChatCommandType.SetMyUser, myUser);
			m_chat.SetCommand(ChatCommandType.SetConference, conference);
			m_chat.SetCommand(ChatCommandType.ChatMode, mode);
			return conference;
		}

		[Fact]
		public void EnterOrSendWithTextRaisesSendButtonClickedAndTheHostReadsTheText()
		{
			m_chat.SetCommand(ChatCommandType.Enable);
			Type("hello");
			Assert.Equal(EventTypeChat.SendButtonClicked, Assert.Single(m_events));
			// The text stays readable through GetProperty after the input box has been emptied.
			Assert.Equal("hello", m_chat.GetProperty(ChatProperty.Text));
			Assert.Equal("", Child<TextBox>("inputBox").Text);

			Child<TextBox>("inputBox").Text = "again";
			Child<Button>("sendButton").PerformClick();
			Assert.Equal(2, m_events.Count);
		}

		[Fact]
		public void EmptyInputAndInputStartingWithG1008SendNothing()
		{
			m_chat.SetCommand(ChatCommandType.Enable);
			Type("");
			Child<Button>("sendButton").PerformClick();
			// Text starting with Strings.G1008 is not sent, yet Enter still empties the box.
			Type(Strings.G1008 + " hello");
			Assert.Equal("", Child<TextBox>("inputBox").Text);
			Child<TextBox>("inputBox").Text = Strings.G1008;
			Child<Button>("sendButton").PerformClick();
			Assert.Empty(m_events);
		}

		[Fact]
		public void DisableStopsSendingAndEnterThenClearsTheInput()
		{
			m_chat.SetCommand(ChatCommandType.Disable);
			Type("hello");
			Assert.Empty(m_events);
			// While the chat is disabled, Enter raises nothing but still clears the input.
			Assert.Equal("", Child<TextBox>("inputBox").Text);

			m_chat.SetCommand(ChatCommandType.Enable);
			Type("hello");
			Assert.Single(m_events);

			m_chat.ClearChatMessage();
			Assert.Equal("", Child<TextBox>("inputBox").Text);
			m_chat.SetCommand(ChatCommandType.FocusToInput);
			Assert.True(Child<TextBox>("inputBox").Focused);
		}

		[Fact]
		public void ChatMessagesAppendLinesKeepTheEndInViewAndClear()
		{
			RichTextBox output = Child<RichTextBox>("outputBox");
			for (int i = 1; i <= 30; i++)
			{
				m_chat.AddChatMessage("Ann: line " + i);
			}
			// Line breaks are compared without carriage returns. Each message ends in a newline,
			// in the order it was added.
			Assert.StartsWith("Ann: line 1\n", output.Text.Replace("\r", ""));
			Assert.EndsWith("Ann: line 30\n", output.Text.Replace("\r", ""));
			Point last = output.GetPositionFromCharIndex(output.Text.LastIndexOf("30"));
			// The last line's position falls inside the visible area, which shows that the box
			// scrolled to the end.
			Assert.InRange(last.Y, 0, output.ClientSize.Height);

			m_chat.ClearChatWindow();
			Assert.Equal("", output.Text);
		}

		[Fact]
		public void CopyInTheHistoryMenuCopiesTheSelection()
		{
			RichTextBox output = Child<RichTextBox>("outputBox");
			m_chat.AddChatMessage("Ann: good morning");
			output.Select(output.Text.IndexOf("morning"), 7);
			// The first item of the history's context menu copies the selected text.
			output.ContextMenuStrip.Items[0].PerformClick();
			Assert.Equal("morning", Clipboard.GetText());
		}

		[Fact]
		public void FollowingALinkRaisesLinkClickedWithItsText()
		{
			Raise(Child<RichTextBox>("outputBox"), "OnLinkClicked", new LinkClickedEventArgs("http://www.example.org/"));
			Assert.Equal(EventTypeChat.LinkClicked, Assert.Single(m_events));
			Assert.Equal("http://www.example.org/", m_chat.GetProperty(ChatProperty.LinkClicked));
		}
	
		[Fact]
		public void SetConferenceAfterSetMyUserPutsEachParticipantInTheListOfHisRole()
		{
			JoinConference(Roles.Participant, ChatMode.NormalChat);
			ListBox chairmanList = Child<ListBox>("chairmanListBox");
			ListBox participants = Child<ListBox>("participantsBox");
			Assert.Equal(new object[] { m_chairman }, chairmanList.Items.Cast<object>());
			// Items display through Participant.ToString, which reads each name from the user's
			// state list.
			Assert.Equal(new[] { "Bob", "Carl", "Dana" }, participants.Items.Cast<object>().Select(participants.GetItemText));

			m_chat.AddChatParticipant(m_speaker, null);
			m_chat.RemoveChatParticipant(m_requester, null);
			m_chat.RemoveChatParticipant(m_chairman, null);
			// Adding a participant who is already listed adds no duplicate. Removing the chairman
			// still leaves one entry in the chairman list.
			Assert.Equal(new object[] { m_speaker, m_me }, participants.Items.Cast<object>());
			Assert.Single(chairmanList.Items);

			m_speaker.Role = Roles.Chairman;
			// After a role change, UpdateParticipantRole reports true, and the participant moves
			// from the participants list to the chairman list, replacing the old chairman there.
			Assert.True(m_chat.UpdateParticipantRole(m_speaker));
			Assert.Equal(new object[] { m_speaker }, chairmanList.Items.Cast<object>());
			Assert.Equal(new object[] { m_me }, participants.Items.Cast<object>());

			m_chat.ClearChatParticipants();
			m_chat.SetText(ControlType.DefaultUserName, "Guest");
			m_chat.AddChatParticipantList(new[] { "Zoe", null, "Adam" });
			// A null name becomes the default user name, which is why it is set first. The list
			// comes out sorted: Zoe, null and Adam give Adam, Guest and Zoe.
			Assert.Equal(new object[] { "Adam", "Guest", "Zoe" }, participants.Items.Cast<object>());
		}

		[Fact]
		public void ChatModeLaysOutTheControl()
		{
			m_chat.SetCommand(ChatCommandType.ChatMode, ChatMode.RoundTable);
			Assert.True(Child<ListBox>("chairmanListBox").Visible);
			Assert.Equal(DrawMode.OwnerDrawFixed, Child<ListBox>("participantsBox").DrawMode);
			// RoundTable shows the chairman list and draws the participants list itself, starting
			// at y = 60. NormalChat hides the chairman list and the mic button and moves the list
			// up to y = 25.
			Assert.Equal(new Point(10, 60), Child<ListBox>("participantsBox").Location);

			m_chat.SetCommand(ChatCommandType.ChatMode, ChatMode.NormalChat);
			Assert.False(Child<ListBox>("chairmanListBox").Visible);
			Assert.False(Child<Button>("micButton").Visible);
			Assert.Equal(DrawMode.Normal, Child<ListBox>("participantsBox").DrawMode);
			Assert.Equal(new Point(10, 25), Child<ListBox>("participantsBox").Location);
		}

		[Fact]
		public void RoundTableDrawsTheMicIconsAndTheLedWhileMyMicIsOn()
		{
			m_chat.SetCommand(ChatCommandType.SetMicIcon, SolidIcon(Color.Red));
			m_chat.SetCommand(ChatCommandType.SetMuteMicIcon, SolidIcon(Color.Blue));
			m_chat.SetCommand(ChatCommandType.SetRequestMicIcon, SolidIcon(Color.Lime));
			m_chat.SetCommand(ChatCommandType.SetLED_ON_Icon, SolidIcon(Color.Yellow));
			JoinConference(Roles.Participant, ChatMode.RoundTable);
			ListBox participants = Child<ListBox>("participantsBox");
			// A speaker with MicOn gets the mic icon and a pending request gets the request icon.
			// The local participant with MicOff gets no icon, so white shows through, while the
			// chairman with MicOff gets the mute icon.
			Assert.Equal(Color.Red.ToArgb(), IconColor(participants, m_speaker));
			Assert.Equal(Color.Lime.ToArgb(), IconColor(participants, m_requester));
			Assert.Equal(Color.White.ToArgb(), IconColor(participants, m_me));
			Assert.Equal(Color.Blue.ToArgb(), IconColor(Child<ListBox>("chairmanListBox"), m_chairman));
			Assert.False(Child<Label>("labelMicStatus").Visible);

			m_me.AudioMode = AudioModes.MicOn;
			m_chat.UpdateParticipantAudioMode();
			// Once the local mic is on and the lists are updated, the status label appears and the
			// mic button is disabled.
			Assert.True(Child<Label>("labelMicStatus").Visible);
			Assert.False(Child<Button>("micButton").Enabled);
			Assert.Equal(Color.Red.ToArgb(), IconColor(participants, m_me));
			Bitmap chat = new Bitmap(m_chat.Width, m_chat.Height);
			m_chat.DrawToBitmap(chat, new Rectangle(Point.Empty, chat.Size));
			Point led = Child<Label>("labelMicStatus").Location;
			// The LED icon is drawn 48 pixels right and 8 pixels down from the status label's
			// location.
			Assert.Equal(Color.Yellow.ToArgb(), chat.GetPixel(led.X + 48, led.Y + 8).ToArgb());
		}

		private static Icon SolidIcon(Color color)
		{
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(color);
			}
			return Icon.FromHandle(bitmap.GetHicon());
		}

		private static int IconColor(ListBox list, Participant participant)
		{
			Bitmap bitmap = new Bitmap(list.Width, list.Height);
			list.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
			Rectangle bounds = list.GetItemRectangle(list.Items.IndexOf(participant));
			// Samples the pixel 8 pixels into the item's top-left corner, the centre of a 16-pixel
			// icon drawn there.
			return bitmap.GetPixel(bounds.X + 8, bounds.Y + 8).ToArgb();
		}

		[Fact]
		public void MicButtonAsksForTheFloorAndCancelsTheRequest()
		{
			JoinConference(Roles.Participant, ChatMode.RoundTable);
			Button mic = Child<Button>("micButton");
			mic.PerformClick();
			// The test changes the audio mode itself, as a host does. The three clicks therefore
			// see MicOff, RequestMicOn and MicOn, and the last click raises nothing.
			m_me.AudioMode = AudioModes.RequestMicOn;
			mic.PerformClick();
			m_me.AudioMode = AudioModes.MicOn;
			mic.PerformClick();
			Assert.Equal(new List<EventTypeChat> { EventTypeChat.AskForFloorRequested, EventTypeChat.AskForFloorRequestCancelled }, m_events);
		}

		[Fact]
		public void MicButtonDoesNothingForTheChairman()
		{
			JoinConference(Roles.Chairman, ChatMode.RoundTable);
			Child<Button>("micButton").PerformClick();
			Assert.Empty(m_events);
		}

		[Fact]
		public void ChairmansClickOnAPendingRequestGivesThatParticipantTheMic()
		{
			JoinConference(Roles.Chairman, ChatMode.RoundTable);
			ClickItem(Child<ListBox>("participantsBox"), m_requester);
			Assert.Equal(AudioModes.MicOn, m_requester.AudioMode);
			// Handing the floor to the requester turns the current speaker's mic off.
			Assert.Equal(AudioModes.MicOff, m_speaker.AudioMode);
		}

		[Fact]
		public void ParticipantsClickOnAPendingRequestChangesNothing()
		{
			JoinConference(Roles.Participant, ChatMode.RoundTable);
			ClickItem(Child<ListBox>("participantsBox"), m_requester);
			Assert.Equal(AudioModes.RequestMicOn, m_requester.AudioMode);
			Assert.Equal(AudioModes.MicOn, m_speaker.AudioMode);
		}

		[Fact]
		public void SetTextChangesTheTextAndLeavesItOnEmptyText()
		{
			m_chat.SetText(ControlType.LabelInput, "Message:");
			m_chat.SetText(ControlType.LabelInput, "");
			// Empty and null texts leave the previous text in place.
			m_chat.SetText(ControlType.LabelInput, null);
			Assert.Equal("Message:", Child<Label>("labelInput").Text);
			m_chat.SetText(ControlType.ButtonSend, "Send");
			Assert.Equal("Send", Child<Button>("sendButton").Text);
		}

		[Fact]
		public void SkinSizesTheButtonsToTheirImagesAndTheControlToItsBackground()
		{
			Bitmap image = new Bitmap(80, 22);
			m_chat.SetControlImage(ControlType.ButtonSend, image, image, image, image);
			Assert.Equal(image.Size, Child<Button>("sendButton").Size);
			// Images given for the send button also size the share-screen button. The send button
			// stays disabled because the chat was never enabled.
			Assert.Equal(image.Size, Child<Button>("m_shareScreenButton").Size);
			Assert.False(Child<Button>("sendButton").Enabled);
			m_chat.SetBackgroundImage(new Bitmap(400, 250));
			// The control takes the size of its background image, and Show moves it to the given
			// point.
			Assert.Equal(new Size(400, 250), m_chat.Size);
			m_chat.Show(new Point(5, 6));
			Assert.Equal(new Point(5, 6), m_chat.Location);
		}

		[Fact]
		public void AddRoomAddsANameOnceAndSelectingARoomRaisesRoomSelected()
		{
			m_chat.AddRoom("Lobby");
			m_chat.AddRoom("Lobby");
			m_chat.AddRoom("Hall");
			ComboBox rooms = Child<ComboBox>("roomsComboBox");
			// Adding a room that is already listed does nothing, and the rooms box becomes enabled
			// once it holds rooms.
			Assert.Equal(new object[] { "Lobby", "Hall" }, rooms.Items.Cast<object>());
			Assert.True(rooms.Enabled);
			rooms.SelectedIndex = 1;
			// Changing the selection raises RoomSelected, and SelectedRoom then gives that room's
			// name.
			Assert.Equal(EventTypeChat.RoomSelected, Assert.Single(m_events));
			Assert.Equal("Hall", m_chat.SelectedRoom);
		}
	}
}
