/*
 * A plain data record with a name, a file id, _id and __v; of its strings, only Name starts
 * non-empty-safe as String.Empty.
 */
using System;

namespace Sugar
{
    namespace UI
    {
        public class Database
        {
            public Database() {
                Name = String.Empty;
            }

            public string Name { get; set; }
            public string FileId { get; set; }
            public string _id { get; set; }
            public int __v { get; set; }
        }
    }
}
