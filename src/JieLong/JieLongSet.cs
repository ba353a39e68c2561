/*
 * Defines serializable JSON shapes: a quiz set of stages, each an array of ChengYu ids, plus a
 * ChengYu record with its text fields.
 */
using UnityEngine;

namespace TeltaNix.JieLong
{
	[System.Serializable]
	public class JieLongSet
	{
		/// <summary>
		/// JsonUtility maps fields by name, so renaming any of them breaks parsing of the category
		/// file.
		/// </summary>
		public JieLong[] quizs;
	}

	[System.Serializable]
	public class JieLong
	{
		public int[] ids;
	}

	[System.Serializable]
	public class ChengYu
	{
		public int id;
		public string title;
		public string explain;
		public string source;
		public string sample;
		public string sourceAlt;
		public string sampleAlt;
		public string synonym;
		public string antonym;
		public string jielong;
	}
}
