using System.Collections.Generic;
using UnityEngine;

// ScriptableObject version of an affinity list/deck.
// Create it in the inspector, like Card Definition and Deck Definition.

[CreateAssetMenu(menuName = "Roguelite/Affinity Definition")]
public class AffinityDefinition : ScriptableObject
{
    public List<CardType> AffinityList;
}
