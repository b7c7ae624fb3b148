/*
 * Holds one appeal: who filed it, the problem, the assigned executor, classifying lookup entries,
 * flags, state, two timestamps and attached files.
 */
using System;
using System.Collections.Generic;

namespace CityServer.API.Models
{
	public class Appeal
	{
		public long Id { get; set; }
		public Client Client { get; set; }
		public Problem Problem { get; set; }
		public Executor Executor { get; set; }
		public DateTime CreatedAt { get; set; }
		public Token Token { get; set; }
		public AppealType AppealType { get; set; }
		public Subject Subject { get; set; }
		public Source Source { get; set; }
		/// <summary>
		/// The nullable sbyte flags keep null apart from a stored 0.
		/// </summary>
		public sbyte? IsCritical { get; set; }
		public sbyte? IsAlarm { get; set; }
		public State State { get; set; }
		public sbyte? IsStrategic { get; set; }
		public long UserId { get; set; }
		public DateTime EditedAt { get; set; }
		/// <summary>
		/// Files maps a string key to raw bytes, and keys are unique within one dictionary.
		/// </summary>
		public Dictionary<string, byte[]> Files { get; set; }
	}
}
