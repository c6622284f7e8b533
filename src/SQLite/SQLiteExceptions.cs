/*
 * Defines the exceptions that carry a SQLite3.Result code alongside the message. The constructors
 * are protected, so callers build them through the static New factories.
 * NotNullConstraintViolationException can also list the mapped columns that are marked
 * non-nullable but hold null on the object being written.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace SQLite
{
	public class SQLiteException : Exception
	{
		protected SQLiteException (SQLite3.Result r,string message) : base(message)
		{
			Result = r;
		}
        public SQLite3.Result Result { get; private set; }

        public static SQLiteException New(SQLite3.Result r, String message) 
        {
            return new SQLiteException (r, message);
        }
    }

	public class NotNullConstraintViolationException : SQLiteException
	{
		protected NotNullConstraintViolationException (SQLite3.Result r, string message)
			: this (r, message, null, null)
		{

		}
		
		protected NotNullConstraintViolationException (SQLite3.Result r, string message, TableMapping mapping, object obj)
			: base (r, message)
		{
			if (mapping != null && obj != null) {
				// This is a deferred LINQ query, so each enumeration reads the object's current
				// values again. When mapping or obj is null, Columns stays null rather than empty.
				this.Columns = from c in mapping.Columns
					where !c.IsNullable && c.GetValue (obj) == null
						select c;
			}
		}
		
		public IEnumerable<TableMapping.Column> Columns { get; protected set; }
		
		/// <summary>
		/// The 'new' modifier hides SQLiteException.New, so calling New on this type returns the
		/// derived exception.
		/// </summary>
		public static new NotNullConstraintViolationException New (SQLite3.Result r, string message)
		{
			return new NotNullConstraintViolationException (r, message);
		}

		public static NotNullConstraintViolationException New (SQLite3.Result r, string message, TableMapping mapping, object obj)
		{
			return new NotNullConstraintViolationException (r, message, mapping, obj);
		}

		public static NotNullConstraintViolationException New (SQLiteException exception, TableMapping mapping, object obj)
		{
			return new NotNullConstraintViolationException (exception.Result, exception.Message, mapping, obj);
		}
	}
}
