/*
 * Lower-level typed store that adds instances by runtime Type and fetches them by id or predicate,
 * with no cache arguments.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using mastermind.hol.gamedata.models.common;

#endregion

namespace mastermind.hol.gamedata.models
{
	public interface IStaticDataProvider
	{
		HolDataModel DataModel { get; }
		/// <summary>
		/// Takes a runtime Type rather than a generic parameter, so callers can add models whose
		/// type is known only at run time.
		/// </summary>
		void AddInstanceByType( Type t, IStaticModel model );
		void Close();
		int Count<T>() where T : class, IStaticModel;
		T Get<T>( int id ) where T : class, IStaticModel;
		List<T> GetWhere<T>( Expression<Func<T, bool>> predicate ) where T : class, IStaticModel;
	}
}
