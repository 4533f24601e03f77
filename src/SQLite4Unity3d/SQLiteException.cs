/*
 * Exceptions that carry the SQLite result code. NotNullConstraintViolationException also lists the
 * mapped columns that are not nullable but hold null on the failing object. Constructors are
 * protected, so instances come from the static New factories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace SQLite4Unity3d
{
	public class SQLiteException : Exception
	{
		protected SQLiteException (SQLite3.Result r, string message) : base(message)
		{
			Result = r;
		}
		
		public SQLite3.Result Result { get; private set; }
		
		public static SQLiteException New (SQLite3.Result r, string message)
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
			// Columns stays null unless both a mapping and an object are given.
			if (mapping != null && obj != null) {
				// This LINQ query is deferred, so it reads the object's values only when
				// enumerated.
				this.Columns = from c in mapping.Columns
					where !c.IsNullable && c.GetValue (obj) == null
					select c;
			}
		}

		public IEnumerable<TableMapping.Column> Columns { get; protected set; }
		
		public static new NotNullConstraintViolationException New (SQLite3.Result r, string message)
		{
			return new NotNullConstraintViolationException (r, message);
		}
		
		public static NotNullConstraintViolationException New (SQLite3.Result r, string message, TableMapping mapping, object obj)
		{
			return new NotNullConstraintViolationException (r, message, mapping, obj);
		}

		/// <summary>
		/// Wraps an existing SQLiteException, copying its Result and Message.
		/// </summary>
		public static NotNullConstraintViolationException New (SQLiteException exception, TableMapping mapping, object obj)
		{
			return new NotNullConstraintViolationException (exception.Result, exception.Message, mapping, obj);
		}
	}
}
