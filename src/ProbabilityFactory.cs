/*
 * Factory that chooses prefabs by weight and can pick random positions outside the camera view
 * within a rectangle taken from the borders. Awake builds the weight table after the base setup.
 * Reset rebuilds it, so a list passed in through UpdateData is weighted from the next Reset on.
 * UpdateBorders derives _centerSquare, the rectangle that RandomSpawnData samples from.
 */
using UnityEngine;

public class ProbabilityFactory : Factory
{
    protected Vector4 _centerSquare = Vector4.zero;
    protected static Vector2[] _directions = new Vector2[] { new Vector2(-1, 0), new Vector2(1, 0), new Vector2(0, -1), new Vector2(0, 1) };
    protected ProbValues[] _probs;

	protected override void Awake () 
    {
        base.Awake();

	    // Runs on the Inspector list as it stands at Awake.
	    CalcProbs();
	}

    private void CalcProbs()
    {
        // Each entry keeps its weight together with its index in prefabDataList, so the chosen
        // index maps straight back to the list.
        _probs = new ProbValues[prefabDataList.Count];

        float total = 0;
        for (int i = 0; i < prefabDataList.Count; i++)
        {
            total += prefabDataList[i].spawnProbability;
            _probs[i] = new ProbValues(prefabDataList[i].spawnProbability, i);
        }

        // A total off by more than 0.0001 is only logged. The weights are not rescaled.
        if (Mathf.Abs(total - 1f) > 0.0001f)
        {
            Utils.Log("WARNING : Total probability != 100");
        }
    }

    void OnDrawGizmos()
    {
    }

    protected Vector3 CalcNewPosition()
    {
        // x is drawn between _centerSquare.x and .y, and y between .z and .w.
        return new Vector3(Random.Range(_centerSquare.x, _centerSquare.y), Random.Range(_centerSquare.z, _centerSquare.w), 0);
    }

    protected SpawnData RandomSpawnData()
    {
        SpawnData sd;
        // Picks one of the four axis unit vectors, independently of the chosen position.
        Vector2 dir = _directions[UnityEngine.Random.Range(0, _directions.Length)];
        Vector3 p = CalcNewPosition();

        Vector3 viewportPos = Camera.main.WorldToViewportPoint(p);
        // Rerolls while the point is on screen (viewport 0..1 on both axes). If the square lies
        // entirely on screen, the loop never ends.
        while (viewportPos.x >= 0 && viewportPos.x <= 1 && viewportPos.y >= 0 && viewportPos.y <= 1)
        {
            p = CalcNewPosition();
            viewportPos = Camera.main.WorldToViewportPoint(p);
        }

        sd.direction = dir;
        sd.pos = p;
        return sd;
    }

    protected override void UpdateBorders()
    {
        base.UpdateBorders();

        // With borderTop (0, 405, 490, 0) and borderLeft (-540, 0, 0, 355), the square spans x
        // from -490 to 490 and y from -355 to 355.
        _centerSquare.x = borderTop.x - borderTop.z;
        _centerSquare.y = borderTop.x + borderTop.z;

        _centerSquare.z = borderLeft.y - borderLeft.w;
        _centerSquare.w = borderLeft.y + borderLeft.w;
    }

    protected override PrefabSpawnData getNewData()
    {
        return prefabDataList[Utils.RandomIndexWithPercentage(_probs)];
    }

    public override void Reset()
    {
        base.Reset();
        CalcProbs();
    }
}
