/*
 * Editor-side constants: camera size, unit asset folders, and a serializable selector that turns a
 * named depth layer into its fixed Z value.
 */
using UnityEngine;
using System;

public class EditorConst {

	public const float camOrthographicSize = 320f;

	public const string unitModelPath	= "Assets/Prefabs/Unit/Model";
	public const string unitSkillPath	= "Assets/Bundle/Wooparoo/Skill";
	public const string unitOutputPath	= "Assets/Bundle/Wooparoo";

	[Serializable]
	public class 	EditorZValues
	{
		private const float			_mapGizmoZ			= 5000f;
		private const float			_defaultBrushZ		= 4999f;
		private const float			_backgroundZ		= 5100f;
		private const float			_centerUnitZ		= 3299f;

		/// <summary>
		/// editorZValue reads this field through GetZValue on every access, so changing editorZ
		/// changes the returned Z at once, with nothing cached.
		/// </summary>
		public EditorZ				editorZ				= EditorZ.DefaultBrushZ;
		public float				editorZValue		{ get { return GetZValue(editorZ); } }


 		/// <summary>
 		/// An integer cast to EditorZ that matches no case, such as 7, falls back to the default
 		/// brush Z, 4999.
 		/// </summary>
 		public static float		GetZValue(EditorZ editorZ)
		{
			switch (editorZ)
			{
			case EditorZ.MapGizmoZ:		return _mapGizmoZ;
			case EditorZ.DefaultBrushZ:	return _defaultBrushZ;
			case EditorZ.BackgroundZ:	return _backgroundZ;
			case EditorZ.CenterUnitZ:	return _centerUnitZ;
			}

			return _defaultBrushZ;
		}

		public enum EditorZ
		{
			MapGizmoZ		= 0,
			DefaultBrushZ	= 1,
			BackgroundZ		= 2,
			CenterUnitZ		= 3,
		}
	};
}
