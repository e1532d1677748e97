/*
 * A serializable snapshot of one save: player position, lantern energy and state, puzzle flags,
 * and string lists.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SaveData
{
    public float playerX;
    public float playerY;
    public float lanternEnergy;
    public bool lanternOn;
    public bool leverOn;
    public bool platePressed;
    public bool chestOpened;
    public bool doorOpened;
    /// <summary>
    /// The lists start empty rather than null, so a new instance can be filled with Add directly.
    /// </summary>
    public List<string> itemIds = new List<string>();
    public List<string> notes = new List<string>();
    public List<string> removedObjects = new List<string>();
}
