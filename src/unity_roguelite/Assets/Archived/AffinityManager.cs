/*
 * Keeps a shuffled queue of affinities and shows the current one plus the next two in three tagged
 * child images. Awake copies and shuffles the definition's list, pads it, reads the first three
 * slots, loads the banner sprites and fills the images. NextAffinity then moves that three-slot
 * window forward by one entry per call. ChooseImage maps each CardType to a sprite by its fixed
 * index in _affinitySprite.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AffinityManager : MonoBehaviour
{
    public AffinityDefinition AffinityDef;
    public GridManager GridManager;

    public GameObject CurrentAffinityObj;
    public GameObject SecondAffinityObj;
    public GameObject ThirdAffinityObj;

    public List<CardType> AffinityList { get; set; }
    public int CurrentTurn { get; private set; } = 0;

    public CardType CurrentAffinity { get; set; }
    public CardType SecondAffinity { get; set; }
    public CardType ThirdAffinity { get; set; }

    public Image CurrentAffinityImage { get; set; }
    public Image SecondAffinityImage { get; set; }
    public Image ThirdAffinityImage { get; set; }

    Sprite[] _affinitySprite; //0 - Swap , 1 - Scroll , 2 - Column , 3 - Row , 4 - Disabled

    private void Awake()
    {

        AffinityList = new List<CardType>(AffinityDef.AffinityList);
        // Shuffling happens before padding, so the None entries always stay at the end and mark an
        // exhausted queue.
        GridManager.Shuffle(AffinityList);

        // Three None entries keep the +1 and +2 lookups in range; with 4 real entries the list
        // holds 7, so at turn 4 indices 4 to 6 are read and all three slots show None.
        AffinityList.Add(CardType.None);
        AffinityList.Add(CardType.None);
        AffinityList.Add(CardType.None);

        CurrentAffinity = AffinityList.ElementAt(CurrentTurn);
        SecondAffinity = AffinityList.ElementAt(1 + CurrentTurn);
        ThirdAffinity = AffinityList.ElementAt(2 + CurrentTurn);

        // FirstOrDefault yields null when no child Image carries the tag, and ChooseImage would
        // then throw when it assigns the sprite.
        CurrentAffinityImage = GetComponentsInChildren<Image>().FirstOrDefault(x => x.tag == "CurrentAffinity");
        SecondAffinityImage = GetComponentsInChildren<Image>().FirstOrDefault(x => x.tag == "SecondAffinity");
        ThirdAffinityImage = GetComponentsInChildren<Image>().FirstOrDefault(x => x.tag == "ThirdAffinity");

        _affinitySprite = new Sprite[5];
        _affinitySprite[0] = Resources.Load<Sprite>("Sprites/AffinityBannerSwap");
        _affinitySprite[1] = Resources.Load<Sprite>("Sprites/AffinityBannerScroll");
        _affinitySprite[2] = Resources.Load<Sprite>("Sprites/AffinityBannerColumn");
        _affinitySprite[3] = Resources.Load<Sprite>("Sprites/AffinityBannerRow");
        _affinitySprite[4] = Resources.Load<Sprite>("Sprites/AffinityNone");

        ChooseImage(CurrentAffinity, CurrentAffinityImage);
        ChooseImage(SecondAffinity, SecondAffinityImage);
        ChooseImage(ThirdAffinity, ThirdAffinityImage);
    }

    public void NextAffinity()
    {
        // ElementAt(2 + CurrentTurn) stays in range while CurrentTurn is at most the real entry
        // count N, so N calls succeed and call N+1 throws ArgumentOutOfRangeException.
        CurrentTurn++;

        CurrentAffinity = AffinityList.ElementAt(CurrentTurn);
        SecondAffinity = AffinityList.ElementAt(1 + CurrentTurn);
        ThirdAffinity = AffinityList.ElementAt(2 + CurrentTurn);


        ChooseImage(CurrentAffinity, CurrentAffinityImage);
        ChooseImage(SecondAffinity, SecondAffinityImage);
        ChooseImage(ThirdAffinity, ThirdAffinityImage);
    }

    /// <summary>
    /// A CardType matched by none of these branches leaves the image's current sprite in place.
    /// </summary>
    private void ChooseImage(CardType affinitySlot, Image affinityImage)
    {
        if (affinitySlot == CardType.Swap)
        {
            affinityImage.sprite = _affinitySprite[0];
        }
        else if (affinitySlot == CardType.Scroll)
        {
            affinityImage.sprite = _affinitySprite[1];
        }
        else if (affinitySlot == CardType.Column)
        {
            affinityImage.sprite = _affinitySprite[2];
        }
        else if (affinitySlot == CardType.Row)
        {
            affinityImage.sprite = _affinitySprite[3];
        }
        else if (affinitySlot == CardType.None)
        {
            affinityImage.sprite = _affinitySprite[4];
        }
    }
}
