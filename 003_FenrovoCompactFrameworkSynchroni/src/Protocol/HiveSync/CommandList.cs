using System.Collections;
using System.Collections.Generic;

namespace Fenrovo.CompactFramework.Synchronization.Protocol.HiveSync
{
	/// <summary>
	/// The commands of one direction of a sync session, in the order they were added. Outgoing
	/// commands stay in the list until their answer is handled, so that a command still waiting
	/// (one with more data to fetch, or one not answered yet) is sent again with the next message.
	/// </summary>
	public class CommandList : IEnumerable<AbstractCommand>
	{
		private readonly List<AbstractCommand> _commands = new List<AbstractCommand>();
		private readonly bool _incoming;

		/// <param name="incoming">true for the commands received from the other side</param>
		public CommandList(bool incoming)
		{
			_incoming = incoming;
		}

		public bool IsIncoming
		{
			get { return _incoming; }
		}

		public int Count
		{
			get { return _commands.Count; }
		}

		public void Add(AbstractCommand command)
		{
			_commands.Add(command);
		}

		public void Clear()
		{
			_commands.Clear();
		}

		public bool IsEmpty()
		{
			return _commands.Count == 0;
		}

		/// <summary>
		/// The first command with that identifier, or null.
		/// </summary>
		public AbstractCommand LocateById(short cmdId)
		{
			foreach (AbstractCommand command in _commands)
			{
				if (command.CmdID == cmdId)
					return command;
			}
			return null;
		}

		/// <summary>
		/// Removes that very command; returns false when it is not in the list.
		/// </summary>
		public bool Delete(AbstractCommand command)
		{
			for (int i = 0; i < _commands.Count; i++)
			{
				if (ReferenceEquals(_commands[i], command))
				{
					_commands.RemoveAt(i);
					return true;
				}
			}
			return false;
		}

		public AbstractCommand[] ToArray()
		{
			return _commands.ToArray();
		}

		public IEnumerator<AbstractCommand> GetEnumerator()
		{
			return _commands.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
