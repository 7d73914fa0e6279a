/*
 * Contracts for in-app notifications that expose a name and a count, raise CountChanged, and
 * report whether they need an update and when they were last seen. Each notification also
 * enumerates as a sequence of IInAppNotification. Sub-interfaces add marking as seen as a whole or
 * per integer id, and newness checks against remote, limited or newable models. Two delegates
 * supply typed data lists and listener callbacks for AbstractTypedIan<T>.
 */
using mastermind.core.util;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using System;

namespace mastermind.hol.gamedata.models.notifications
{
	public interface IInAppNotification : IEnumerable<IInAppNotification>
	{
		event EventHandler<IanEventArgs> CountChanged;

		string Name { get; }
		int Count { get; }

		void UpdateCount();
		void Initialize( string name );

		bool NeedsUpdate();
		MmDateTime LastSeenTime();
		void RemoveLsteners();
	}
	public interface IInAppNotificationSeeable : IInAppNotification
	{
		void MarkAsSeen();
	}
	public interface IInAppNotificationManual: IInAppNotification
	{
		void MarkAsSeen( int id );
		void MarkAsNew( int id );
		bool IsNew( int id );
	}
	public interface IInAppNotificationRemote : IInAppNotificationSeeable
	{
			bool IsNew( IRemoteModel model );
	}
	public interface IInAppNotificationLimited : IInAppNotificationSeeable
	{
			bool IsNew( IStaticLimitedModel model );
			bool IsNew( INewableModel model );
	}

	delegate List<T> IanDataProvider<T>();

	delegate void IanListenerDelegate<T>( AbstractTypedIan<T> self );

}
