/*
 * Inspector-edited asset holding a deck's cards; Cards returns that same serialized list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Roguelite/Deck Definition")]
public class DeckDefinition : ScriptableObject
{
    [SerializeField] List<CardDefinition> _cards;
    public List<CardDefinition> Cards
    {
        get { return _cards; }
    }
}
