/*
 * A serialized asset holding a sprite, a shared mesh and its shared materials, exposed through
 * read-only properties, with a hidden stored API version.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Anima2D
{
	public class SpriteMesh: ScriptableObject
	{
		public const int api_version = 3;
			
		[SerializeField]
		[HideInInspector]
		private int m_ApiVersion;
		
		[SerializeField]
		[FormerlySerializedAs("sprite")] 
		private Sprite m_Sprite;
		
		[SerializeField]
		private Mesh m_SharedMesh;
		
		[SerializeField]
		private Material[] m_SharedMaterials;
		
		public Sprite sprite { get { return m_Sprite; } }
		public Mesh sharedMesh { get { return m_SharedMesh; } }
		public Material[] sharedMaterials { get { return m_SharedMaterials; } }
	}
}
