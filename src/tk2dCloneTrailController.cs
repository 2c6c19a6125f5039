/*
 * Draws a fading trail of sprite copies behind a moving tk2d sprite. Awake creates numTrails
 * children from childPrefab once; each frame Update measures the parent's velocity, copies its
 * current sprite frame to every child and eases each child sideways from the motion. OnEnable and
 * OnDisable switch the children on and off with the parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class tk2dCloneTrailController : MonoBehaviour
{
	public bool lockX = false;
	public bool lockY = false;
	public GameObject childPrefab;
	public int numTrails;
	public float speedMult;
	public float elasticity;
	private tk2dBaseSprite _sprite;
	private Transform _transform;
	private List<tk2dBaseSprite> _childSprites = new List<tk2dBaseSprite>();
	private List<Transform> _childTfs = new List<Transform>();
	private Vector3 _previousPos;
	private Vector3 _vel;
	private Vector3 _vec3;
	private Color _childColor;
	
	private void Awake()
	{
		_transform = transform;
		_previousPos = _transform.position;
		_sprite = GetComponent<tk2dBaseSprite>();
		
		for(int i = 0; i < numTrails; i++)
		{
			GameObject child = (GameObject)Instantiate(childPrefab);
			child.name = "child" + i;
			child.transform.rotation = _transform.rotation;
			child.transform.parent = _transform;
			child.transform.localPosition = Vector3.zero;
			_childSprites.Add((tk2dBaseSprite)child.GetComponent<tk2dSprite>());
			_childTfs.Add(child.transform);
		}
	}
	
	private void Start()
	{

	}
	
	private void Update()
	{
		_vel = _transform.position - _previousPos;
		
		// A zero frame time, as when paused, gives zero velocity instead of a division by zero.
		if(Time.deltaTime != 0)
		{
			_vel.x /= Time.deltaTime;
			_vel.y /= Time.deltaTime;
		}
		else
		{
			_vel.x = 0;
			_vel.y = 0;
		}
		
		_previousPos = _transform.position;
		
		for(int i = 0; i < numTrails; i++)
		{
			_childSprites[i].SetSprite(_sprite.spriteId);
			_childColor = _childSprites[i].color;
			// Alpha drops with the index; with 4 trails the children get 1, 0.75, 0.5 and 0.25.
			_childColor.a = 1 - ((float)i/(float)numTrails);
			_childSprites[i].color = _childColor;
			_vec3 = _childTfs[i].localPosition;
			
			if(!lockX)
			{
				// The target offset uses the velocity turned by 90 degrees and grows with the
				// index; elasticity 1 snaps there at once, and 0 keeps the child in place.
				_vec3.x = Mathf.Lerp(_vec3.x, _vel.y * i * speedMult, elasticity);
			}
			
			if(!lockY)
			{
				_vec3.y = Mathf.Lerp(_vec3.y, -1 * _vel.x * i * speedMult, elasticity);
			}
			
			_vec3.z = 5;
			_childTfs[i].localPosition = _vec3;
		}
	}
	
	private void OnEnable()
	{
		for(int i = 0; i < _childTfs.Count; i++)
		{
			_childTfs[i].gameObject.SetActive(true);
		}
	}
	
	private void OnDisable()
	{
		for(int i = 0; i < _childTfs.Count; i++)
		{
			_childTfs[i].gameObject.SetActive(false);
		}
	}
}
