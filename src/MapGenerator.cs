/*
 * Builds, once at Start, a grid of mapSize.x by mapSize.y tiles centered on the origin. Each tile
 * gets its own material, colored by column hue and row saturation, a region name set by its grid
 * cell, a TileScript, a world-space canvas and a hidden emoji image taken from emojiSprites.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MapGenerator : MonoBehaviour {

   
    public GameObject tilePrefab;
    public Vector2 mapSize;
    public Material tileMatPrefab;
    public GameObject tileEmojiPrefab;
    [Range(0, 1)]
    public float outlinePercent;
    public Sprite[] emojiSprites;
    /// <summary>
    /// Saturation for the next tile, moved toward 100 row by row and reset after each column's top
    /// row.
    /// </summary>
    private float sat = 22;

    public void Start()
    {
        GenerateMap();
    }

    public void GenerateMap()
    {

        for (int x = 0; x < mapSize.x; x++)
        {
            for (int y = 0; y < mapSize.y; y++)
            {
                // Centers the grid: with a width of 5, tile x positions run from -2 to 2.
                Vector3 tilePos = new Vector3(-mapSize.x / 2 + 0.5f + x, -mapSize.y / 2 + 0.5f + y, 0);
                GameObject newTile = Instantiate(tilePrefab, tilePos, Quaternion.identity) as GameObject;
                newTile.GetComponent<Transform>().localScale = Vector3.one * (1 - outlinePercent); 
                Material newMat = Instantiate(tileMatPrefab, tilePos, Quaternion.identity) as Material; 
                // The hue drops by 55 degrees per column, starting at 359. sat is updated after
                // use, so in each column row 0 gets 22, row 1 gets 61, row 2 gets 80.5 and row 3
                // gets 90.25.
                newMat.color = Color.HSVToRGB((float)((359 - 55 * x)/360d), (float)(sat/100d), 1);

                if (y == mapSize.y - 1)
                {
                    sat = 22;
                }
                else
                {
                    sat = Mathf.Lerp(sat, 100, 0.5f);
                }
                newTile.GetComponent<Renderer>().material = newMat;

                // The first matching rule wins. For example, (2,3) is challenge, (3,2) is fun, and
                // columns from 5 on are neutral.
                if ((x == 0 || x == 1) && (y == 3 || y == 4))
                {
                    newTile.name = "frustration";
                }
                else if (((x == 0 || x == 1) || x == 2) && (y == 0 || y == 1))
                {
                    newTile.name = "boredom";
                }
                else if (x == 2 && (y == 3 || y == 4))
                {
                    newTile.name = "challenge";
                }
                else if (x == 3 || x == 4)
                {
                    if (y <= 1)
                    {
                        newTile.name = "relaxation";
                    }
                    else if (y == 2)
                    {
                        newTile.name = "fun";
                    }
                    else
                    {
                        newTile.name = "excitement";
                    }
                }
                else
                {
                    newTile.name = "neutral";
                }
                        


                newTile.AddComponent<TileScript>();

                newTile.AddComponent<Canvas>();
                Canvas tileCanvas = newTile.GetComponent<Canvas>();
                // A world-space canvas keeps the one-unit size below and is drawn on its tile.
                tileCanvas.renderMode = RenderMode.WorldSpace;

                newTile.AddComponent<CanvasScaler>();
                newTile.AddComponent<GraphicRaycaster>();
               

                RectTransform tileRecTransform = newTile.GetComponent<RectTransform>();
                tileRecTransform.sizeDelta = new Vector2(1, 1); 
                

                GameObject tileEmoji = Instantiate(tileEmojiPrefab, tilePos, Quaternion.identity) as GameObject;
                
                tileEmoji.transform.SetParent(newTile.transform, false);
                tileEmoji.transform.localPosition = Vector3.zero;
                // A 50 by 50 image at 0.01 scale covers 0.5 units, half the tile.
                tileEmoji.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

                RectTransform tileEmojiRecTransform = tileEmoji.GetComponent<RectTransform>();
                tileEmojiRecTransform.anchorMax = new Vector2(0.5f, 0.5f);
                tileEmojiRecTransform.anchorMin = new Vector2(0.5f, 0.5f);
                tileEmojiRecTransform.pivot = new Vector2(0.5f, 0.5f);
                tileEmojiRecTransform.sizeDelta = new Vector2(50, 50);

                Image tileEmojiImage = tileEmoji.GetComponent<Image>();
                // Row-major index: emojiSprites needs at least width times height entries, or this
                // throws.
                tileEmojiImage.sprite = emojiSprites[x + y * (int)mapSize.x];

                tileEmoji.SetActive(false);
            }
        }
    }
}
