/*
 * Hands out increasing integer ids kept in a one-row SQLite table. The constructor creates the
 * table if needed and seeds the row with 0, and GenerateId increments it in SQL and reads the new
 * value back, so the first generated id is 1.
 */
using Sugar.Common;

namespace Sugar.Data
{
    public class IdGenerator
    {
        public IdGenerator(SQLiteConnection _dataContext)
        {
            _dataContext.CreateTable<IdGeneration>();

            var gen = _dataContext.Find<IdGeneration>(1);
            if (gen == null)
            {
                gen = new IdGeneration { Id = 0 };
                _dataContext.Insert(gen);
            }
        }

        public int GenerateId(SQLiteConnection _dataContext)
        {
            // Returns -1 for a null connection or when the update changed no row.
            int retVal = -1;
            if (_dataContext == null)
                return retVal;

            string query = string.Format("UPDATE IdGeneration SET Id = Id + 1 WHERE IndexId = 1;");
            int returnCode = _dataContext.Execute(query);

            if (returnCode > 0)
            {
                retVal = CurrentId(_dataContext);
            }

            return retVal;
        }

        public int CurrentId(SQLiteConnection _dataContext)
        {
            int retVal = 0;

            var gen = _dataContext.Get<IdGeneration>(1);
            if (gen != null)
            {
                retVal = gen.Id;
            }

            return retVal;
        }
    }
}
