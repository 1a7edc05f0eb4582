namespace OneDollar {
	using System.Collections.Generic;

	/// <summary>
	/// Recognition results ordered best first (highest score).
	/// </summary>
	public class NBestList {
		private struct Result {
			public string name;
			public float score;
		}

		private readonly List<Result> results = new List<Result>();

		/// <summary>
		/// The best matching gesture's name; empty when nothing was matched.
		/// </summary>
		public string Name {
			get { return results.Count > 0 ? results[0].name : string.Empty; }
		}

		public void AddResult(string name, float score) {
			results.Add(new Result { name = name, score = score });
		}

		public void SortDescending() {
			// Stable for equal scores: the earlier added template stays first.
			var sorted = new List<Result>(results);
			results.Clear();
			foreach (var r in sorted) {
				int i = 0;
				while (i < results.Count && results[i].score >= r.score) {
					i++;
				}
				results.Insert(i, r);
			}
		}
	}
}
