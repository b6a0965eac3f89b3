/*
 * Lets a coroutine wait until one message arrives through Messages. The constructor subscribes
 * right away, then Lock polls KeyReceived each frame and unsubscribes once it is set. The generic
 * subclass also stores the message payload.
 */
using System.Collections;
using UnityEngine;

namespace Sugar.Common
{
	public class MessageLock
	{
		protected MessageType messageType;
		protected System.Enum message;

		public bool KeyReceived { get; protected set; }

		/// <summary>
		/// Subscribes to nothing, so KeyReceived only changes if a subclass sets it.
		/// </summary>
		public MessageLock() { }

		public MessageLock(MessageType messageType, System.Enum message)
		{
			this.messageType = messageType;
			this.message = message;

			CreateListener();
		}

		protected virtual void CreateListener()
		{
			Messages.Listen(messageType, message, MessageReceived);
		}

		protected virtual void RemoveListener()
		{
			Messages.Remove(messageType, message, MessageReceived);
		}

		public Coroutine Lock()
		{
			return Application.SystemServices.RunAsCoroutine(WaitForMessage);
		}

		/// <summary>
		/// If the message came before Lock, this ends on its first check and still removes the
		/// listener.
		/// </summary>
		private IEnumerator WaitForMessage()
		{
			while (!KeyReceived)
			{
				yield return null;
			}

			RemoveListener();
		}

		private void MessageReceived()
		{
			KeyReceived = true;
		}

		/// <summary>
		/// The listener exists before the precursor runs, so a message the precursor sends straight
		/// away is not missed.
		/// </summary>
		public static Coroutine Wait(System.Action precursor, MessageType messageType, System.Enum message)
		{
			MessageLock messageLock = new MessageLock(messageType, message);

			precursor();

			return messageLock.Lock();
		}
	}

	public class MessageLock<T> : MessageLock
	{
		public T Payload { get; private set; }

		public MessageLock(MessageType messageType, System.Enum message) : base(messageType, message) { }

		/// <summary>
		/// Called from the base constructor. It registers the payload handler in place of the plain
		/// one.
		/// </summary>
		protected override void CreateListener()
		{
			Messages.Listen<T>(messageType, message, MessageReceived);
		}

		protected override void RemoveListener()
		{
			Messages.Remove<T>(messageType, message, MessageReceived);
		}

		private void MessageReceived(T payload)
		{
			KeyReceived = true;
			Payload = payload;
		}
	}
}
