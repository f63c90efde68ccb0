// Stand-in for I2 Localization (Inter Illusion's I2.Loc, a third-party asset): not the real library but a
// plain replacement written from the game's calls. Terms come from the game's English terms file,
// Resources/I2Languages.json beside the built assembly; an unknown term comes back as itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace I2.Loc
{
	public static class ScriptLocalization
	{
		static Dictionary<string, string> terms;

		public static string Get(string term)
		{
			if (terms == null)
			{
				string path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.json");
				terms = File.Exists(path)
					? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
					: new Dictionary<string, string>();
			}
			string text;
			return term != null && terms.TryGetValue(term, out text) ? text : term;
		}
	}
}
