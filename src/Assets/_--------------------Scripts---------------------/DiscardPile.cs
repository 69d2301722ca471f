/*
 * Gives the discard pile object a link to the GridManager.
 */
using UnityEngine;

public class DiscardPile : MonoBehaviour
{
    public GridManager GridManager;
}
