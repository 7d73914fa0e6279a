using System.Collections.Generic;

namespace mastermind.hol.gamedata.util
{
    /// <summary>
    /// A predicate compiled to a WHERE clause whose values stand as @p0, @p1, ... in Args.
    /// </summary>
    public class CompileResult
    {
        private readonly string _where;

        public CompileResult(string where, List<object> args)
        {
            _where = where;
            Args = args;
        }

        public string TableName { get; set; }

        public List<object> Args { get; private set; }

        public string ToQuery()
        {
            return string.Format("SELECT * FROM {0} WHERE {1}", TableName, _where);
        }
    }
}
