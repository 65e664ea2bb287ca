using UnityEngine;
using System.IO;

[System.Serializable] // so it shows in the inspector
public class VectorObjectDefinitionScript : MonoBehaviour {

	[System.Serializable]
	public enum JSONMode
	{
		Nothing,
		Save,
		Load
	}

	public enum RenderType
	{
		Poly,			// uses the points array
		PolyClosed,     // uses the points array but connects the points
		LineSegments,   // uses the extralines array 
	}
	
	[System.Serializable]
	public struct PointPair //can't seem to nest unless I use MS's JSON API
	{
		public Vector3 startPos;
		public Vector3 endPos;
	}
	
	
	public Vector3[] points;
	
	/// <summary>
	/// Works as an inspector switch: Save or Load runs once on the next Update, then the mode
	/// resets to Nothing.
	/// </summary>
	public JSONMode m_JSONMode;

	[TooltipAttribute("This is an optional array where standalone lines can be rendered between 2 arbitrary points ")]
	public PointPair[] extraLines;
	
	public RenderType renderType = RenderType.PolyClosed;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(m_JSONMode == JSONMode.Save)
		{
			m_JSONMode = JSONMode.Nothing;
			string jsonText = JsonUtility.ToJson(this, false );
			// Save and Load share one file, and Save overwrites it rather than appending.
			string path = Application.persistentDataPath + "/gamesave.save";
			StreamWriter sw = new StreamWriter(path, false);
			sw.WriteLine(jsonText);
			sw.Close();
		}
		
		if(m_JSONMode == JSONMode.Load)
		{
			m_JSONMode = JSONMode.Nothing;
			string path = Application.persistentDataPath + "/gamesave.save";
			StreamReader sr = new StreamReader(path);
			string jsonText = sr.ReadToEnd();
			sr.Close();
			
			// Overwrites this component's serialized fields from the file. The stored mode is
			// Nothing, because it was reset before saving.
			JsonUtility.FromJsonOverwrite(jsonText, this);
		}
	}
}
