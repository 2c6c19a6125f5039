public class VerticalTileGenerator : TileGenerator
{
	private UnityEngine.Vector3 _v3;
	private UnityEngine.Vector3 _size;
	private tk2dSprite _sp;

	protected override void Awake ()
	{
		base.Awake ();

		/*Organiza la lista de menor a mayor en base a la posicion de cada ficha*/
		_childList.Sort(delegate(UnityEngine.Transform a, UnityEngine.Transform b) 
		                { 
			// Sorted by ascending Y, so the last entry is the topmost tile, which SetChildPos
			// builds on.
			return a.localPosition.y.CompareTo(b.localPosition.y);
		});

		/*Se le asigna nombre de cada secuencia y se le cambia su "Z"*/
		for(int i=0; i<_childList.Count; i++)
		{
			_childList [i].name = "child" + i;
			Utils.SetLocalZ(_childList[i], i);
		}
	}

    protected override void SetChildPos(UnityEngine.Transform item)
	{
		_v3 = item.localPosition;
		_sp = item.GetComponent<tk2dSprite>();
		_size = _sp.GetUntrimmedBounds().size * _sp.scale.y;
		// Stacks on the topmost tile using this tile's own scaled height: a top at 1000 with a
		// height of 512 gives 1512.
		_v3.y = _childList [_childList.Count - 1].localPosition.y + _size.y;
		item.localPosition = _v3;
	}
}
