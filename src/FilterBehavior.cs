/*
 * Base for camera post-process filters. It disables itself when image effects or the shader aren't
 * supported, builds its material from the shader on first access, and destroys that material when
 * disabled, so the next access builds a new one.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("")]
public class FilterBehavior : MonoBehaviour
{
	public Shader shader; // Post Process shader
	private Material _Material;


	protected virtual void Start() 
	{
		if(!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}
		if (!shader || !shader.isSupported)
			enabled = false;
	}
	



	protected Material material // Runtime material.
	{
		get
		{
			if (_Material == null)
			{
				_Material = new Material(shader);
				_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return _Material;
		}
	}

	protected virtual void OnDisable()
	{
		if(_Material)
			DestroyImmediate(_Material);
	}
}
