// Stand-in for the maker's RoundTableLogic library (the conference model), which can't be had.
// Only the members that ChatControl and its host call; the floor control that the
// conference server does is done here locally.
using System;
using System.Collections.Generic;
using STM.Data;
using STM.Objects;

namespace RoundTableLogic
{
	/// <summary>
	/// NormalChat is used in concurrent mode, RoundTable in sequential mode.
	/// </summary>
	public enum ChatMode
	{
		NormalChat,
		RoundTable
	}

	public enum Roles
	{
		Chairman,
		Participant
	}

	public enum AudioModes
	{
		MicOff,
		MicOn,
		RequestMicOn
	}

	/// <summary>
	/// A user taking part in a conference.
	/// </summary>
	public class Participant
	{
		private AudioModes m_audioMode;

		public Participant(IUser user, Roles role, AudioModes audioMode)
		{
			User = user;
			Role = role;
			m_audioMode = audioMode;
		}

		/// <summary>
		/// Raised when AudioMode changes.
		/// </summary>
		public event EventHandler AudioModeChanged;

		public IUser User { get; }

		public Roles Role { get; set; }

		public AudioModes AudioMode
		{
			get { return m_audioMode; }
			set
			{
				if (m_audioMode == value)
				{
					return;
				}
				m_audioMode = value;
				if (AudioModeChanged != null)
				{
					AudioModeChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The user's name, from the user's state list.
		/// </summary>
		public override string ToString()
		{
			return (string)((IStateListOwner)User).StateListInterface.GetProperty(Strings.D1014);
		}
	}

	/// <summary>
	/// A conference and its participants.
	/// </summary>
	public class Conference
	{
		public List<Participant> Participants { get; } = new List<Participant>();

		/// <summary>
		/// Gives a participant the floor (his mic goes on, everybody else's goes off) or takes it
		/// from him (his mic goes off).
		/// </summary>
		public void SetActiveSpeaker(Participant participant, bool active)
		{
			if (active)
			{
				foreach (Participant other in Participants)
				{
					if (other != participant && other.AudioMode == AudioModes.MicOn)
					{
						other.AudioMode = AudioModes.MicOff;
					}
				}
			}
			participant.AudioMode = active ? AudioModes.MicOn : AudioModes.MicOff;
		}
	}
}
