/*
 * Shared contracts: a handler delegate that takes untyped params arguments, plus interfaces for
 * show/hide, game-data loading, power mode, saving and restoring values, and pool return.
 */
using UnityEngine;

public delegate void EventHandler(params object[] args);

public interface ICachable
{
	void Show();
	void Hide();
}

public interface ILoadGameData
{
	void LoadGameData(GameData data);
}

public interface ILoadable
{
	void Load();
}

public interface ISetPowerMode
{
	void SetPowerMode(bool value);
}

public interface ISaveOriginalValues
{
	void Save();
	void Load();
}

public interface IPoolReturnable
{
	EventDispatcher onReturnToPool { get; }
	Transform tf { get; }
}
