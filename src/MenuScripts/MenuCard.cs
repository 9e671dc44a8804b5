/*
 * Spawns one randomly chosen card prefab as a child at the object's start position. Each frame it
 * then bobs the object vertically around that height, with right and left cards moving in opposite
 * directions.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuCard : MonoBehaviour
{
    Vector3 _basePosition;

    public bool rightCard;

    public List<GameObject> CardsPrefab;

    void Start()
    {
        _basePosition = transform.position;

        //Load random card in hand card
        int random = Random.Range(0, CardsPrefab.Count);
        GameObject _card = Instantiate(CardsPrefab[random], _basePosition, Quaternion.identity);
        _card.transform.rotation = transform.rotation;
        _card.transform.parent = transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (rightCard)
        {
            // The offset is sin(0.75·t)/2, so y swings up to 0.5 either side of the start height,
            // with about 8.4 seconds per cycle.
            transform.position = new Vector3(transform.position.x, _basePosition.y + Mathf.Sin(Time.time*3/4) / 2, transform.position.z);
        }
        else
        {
            transform.position = new Vector3(transform.position.x, _basePosition.y - Mathf.Sin(Time.time * 3 / 4) / 2, transform.position.z);
        }
    }
}
