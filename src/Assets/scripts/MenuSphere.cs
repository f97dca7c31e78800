/*
 * Applies a constant force along the rigidbody's own right axis on every physics step.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MenuSphere : MonoBehaviour
{
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void FixedUpdate()
	{
		gameObject.rigidbody.AddRelativeForce(Vector3.right * 2);
	}
	
	public virtual void Main()
	{
	}
	
}
