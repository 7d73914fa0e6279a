/*
 * Typed lookups over IStaticModel data: by id, by LINQ predicate, by id list or by count, with
 * optional cache arguments. GetAllActive narrows to IStaticLimitedModel.
 * PopulateStaticDataProvider takes the same provider and version types that DataProvider and
 * Version expose.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using mastermind.hol.gamedata.models.common;

#endregion

namespace mastermind.hol.gamedata.models
{
	public interface IStaticDataModel
	{
		IStaticDataProvider DataProvider { get; }
		string Version { get; }

		T Get<T>( int id, ModelValueCache cacheValue = null ) where T : class, IStaticModel;
		List<T> GetWhere<T>( Expression<Func<T, bool>> predicate, ModelValueListCache<T> cacheValues = null ) where T : class, IStaticModel;
		List<T> GetWhereIdIn<T>( List<int> ids, ModelValueListCache<T> cacheValues = null ) where T : class, IStaticModel;
        /// <summary>
        /// Its constraint allows only IStaticLimitedModel types, which declare IsActive for
        /// date-ranged entries.
        /// </summary>
        List<T> GetAllActive<T>( Expression<Func<T, bool>> predicate, ModelValueListCache<T> cacheValues = null ) where T : class, IStaticLimitedModel;

		int Count<T>() where T : class, IStaticModel;
		void PopulateStaticDataProvider( IStaticDataProvider dataProvider, string version );
	}
}
