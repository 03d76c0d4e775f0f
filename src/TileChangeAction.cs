/*
 * Sets or clears one tile, in the cell under this object, on a Tilemap under the "Grid"-tagged
 * object whose name matches targetGrid. Trigger and UnTrigger each write either the tile or null,
 * depending on their own flag. OnStart writes the StartState. Start calls OnStart once, and
 * GameManagement calls it again on every checkpoint load.
 */
using Assets.Scripting.Variables;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

public class TileChangeAction : MonoBehaviour, IActionable
{
    public GridType targetGrid = GridType.Death;
    public bool StartState = true;
    public bool OnTriggerEnterSetState = true;
    public bool OnTriggerExitSetState;

    public TileBase tile;
    private Tilemap tileMap;
    private Grid grid;

    public void Trigger(Collider2D collider)
    {
        // Entering sets the tile when OnTriggerEnterSetState is true and removes it otherwise, and
        // UnTrigger does the same with its own flag.
        if (OnTriggerEnterSetState)
        {
            // ToGrid floors the position, so an object at (2.5, -0.5) affects cell (2, -1).
            tileMap.SetTile(transform.position.ToGrid(), tile);
        }
        else
        {
            tileMap.SetTile(transform.position.ToGrid(), null);
        }
    }

    public void UnTrigger(Collider2D collider)
    {
        if (OnTriggerExitSetState)
        {
            tileMap.SetTile(transform.position.ToGrid(), tile);
        }
        else
        {
            tileMap.SetTile(transform.position.ToGrid(), null);
        }
    }

    // Use this for initialization
    void Start()
    {
        try
        {
            grid = GameObject.FindGameObjectWithTag("Grid").GetComponent<Grid>();
            Tilemap[] tileMaps = grid.transform.GetComponentsInChildren<Tilemap>();
            // The tilemap's name must match the enum name exactly, such as "Death" for the
            // default.
            tileMap = tileMaps.FirstOrDefault(x => x.name.Equals(targetGrid.ToString()));
            if(tileMap == null)
            {
                throw new System.Exception("Cannot find Tilemap named: " + targetGrid.ToString());
            }
            OnStart();
        }
        catch (System.Exception ex)
        {
            // A failed lookup is only logged, and tileMap stays unset.
            Debug.LogError(name + " error finding grid: " + ex.Message);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    internal void OnStart()
    {
        if (StartState)
        {
            tileMap.SetTile(transform.position.ToGrid(), tile);
        }
        else
        {
            tileMap.SetTile(transform.position.ToGrid(), null);
        }
    }
}
