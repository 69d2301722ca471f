using UnityEngine;

// ScriptableObject Definition - This is a non-moving, reference instance, 
// that can contain multiple references to itself to create other instances of a class.
// The best way to describe this is if a Card has multiple Atributes, the content doesn't need to be
// updated in every instance of the card, but can be centralized here and then pointed to.

[CreateAssetMenu(menuName = "Roguelite/Card Definition")]
public class CardDefinition : ScriptableObject
{
    [SerializeField] CardType _type;
    [SerializeField] CardAffinity _affinity;
    [SerializeField] string _name;
    [SerializeField] Sprite _cardSprite;

    public CardType Type //Getter for _type
    {
        get { return _type; }
    }

    public CardAffinity Affinity //Getter for CardAffinity
    {
        get { return _affinity; }
    }

    public string Name //Getter for Name
    {
        get { return _name; }
    }

    public Sprite CardSprite //Getter for _cardSprite
    {
        get { return _cardSprite; }
    }
}
