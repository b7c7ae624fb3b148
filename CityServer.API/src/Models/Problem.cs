/*
 * Problem lookup entry that also holds a private list of Cause entries.
 */
using System.Collections.Generic;

namespace CityServer.API.Models
{
	public class Problem : BaseDictionaryEntity
	{
		List<Cause> Causes;
	}
}
