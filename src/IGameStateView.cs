/*
 * Contract for a game-state view: Init with an optional parameter, and GameUpdate.
 */
using UnityEngine;

public interface IGameStateView
{
    void Init(object param = null);
    void GameUpdate();
}
