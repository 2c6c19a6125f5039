/*
 * Passes Dispatch's arguments to every AddListener subscriber; does nothing without any.
 */
using System;

public class EventDispatcher
{
	public event EventHandler AddListener;

	public void Dispatch(params object[] args)
	{
		if (this.AddListener != null)
		{
			this.AddListener(args);
		}
	}
}
