/*
 * Describes one work record: its site, address, problem, executor, notes, attached files and three
 * timestamps.
 */
using System;
using System.Collections.Generic;

namespace CityServer.API.Models
{
	public class CrashWork
	{
		public long Id { get; set; }
		/// <summary>
		/// Type is a raw sbyte with no named set of values in this class.
		/// </summary>
		public sbyte Type { get; set; }
		public Object Object { get; set; }
		public Address Address { get; set; }
		public Problem Problem { get; set; }
		/// <summary>
		/// These DateTime values are not nullable, so an unset one reads as DateTime.MinValue
		/// rather than null.
		/// </summary>
		public DateTime FromStamp { get; set; }
		public DateTime TillStamp { get; set; }
		public DateTime TillStampPlan { get; set; }
		public string NoteOpen { get; set; }
		public string NoteClose { get; set; }
		public Executor Executor { get; set; }
		public string Note { get; set; }
		public Dictionary<string, byte[]> Files { get; set; }
	}
}
