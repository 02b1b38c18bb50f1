/*
 * Runs a 20-card memory game. While gameIsReady is false, Update drives StartAnimation, which
 * deals face-down placeholder cards one every 0.1 s, then clears them and calls StartGame to lay
 * out the shuffled real pairs and set gameIsReady. From then on, FixedUpdate puts clicked cards
 * into the two slots of cardprops. Once both slots are filled, CompareCards waits 0.45 s, removes
 * a matching pair and then clears the slots through ResetCardProps. The string "none" in a slot
 * marks it empty. When cardCounter reaches cardlimit the menu HUD is shown, and RestartGame resets
 * the counters so the deal runs again.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class ClickCard : MonoBehaviour
{

    /// <summary>
    /// Holds the current selection: up to two clicked card objects and their symbols, where "none"
    /// means the slot is free.
    /// </summary>
    struct CardProps
    {
        public GameObject cardGameObject1;
        public string cardSymbol1;
        public GameObject cardGameObject2;
        public string cardSymbol2;
    }

    private Camera cam;
    /// <summary>
    /// Total number of cards on the board. StartGame uses half of it as the number of distinct
    /// pairs, and CompareCards ends the game when cardCounter reaches it.
    /// </summary>
    private int cardlimit = 20;
    private bool gameIsReady;

    public GameObject ExplosionFX;
    public GameObject ExplosionStarFX;
    public GameObject CardGO;
    public GameObject CardStackGO;
    public GameObject MenuHUD;
    public List<int> intList = new List<int>(20);
    public Texture[] cardMotive;

    private int rowCount;
    private int itemCount;
    private bool clicked;
    private float timer;
    private float animationTimer;
    /// <summary>
    /// Counts placeholder cards dealt by StartAnimation; reaching cardlimit switches over to
    /// StartGame.
    /// </summary>
    private int animationCardCounter;
    /// <summary>
    /// Counts removed cards, two per matched pair, so 10 pairs give 20.
    /// </summary>
    private int cardCounter;
    public float t;

    CardProps cardprops;

    void Start()
    {
        cam = Camera.main;
        ResetCardProps();
    }


    void Update()
    {
        if (!gameIsReady)
        {
            StartAnimation();
        }

        if (gameIsReady)
        {
            CompareCards();
        }
    }

    void FixedUpdate()
    {
        if (Input.GetMouseButton(0) && !clicked)
        {
            RaycastHit hit;
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);

            if ((Physics.Raycast(ray, out hit)) && (hit.transform.gameObject.tag == "Card"))
            {
                clicked = true;

                // The first free slot takes the card. With both slots filled, a further click
                // changes nothing until CompareCards resets them.
                if (cardprops.cardSymbol1 == "none")
                {
                    cardprops.cardGameObject1 = hit.transform.gameObject;
                    // Disabling the collider stops the raycast from hitting this card again while
                    // the button stays held across fixed steps, so one card cannot fill both
                    // slots.
                    cardprops.cardGameObject1.GetComponent<BoxCollider>().enabled = false;
                    cardprops.cardSymbol1 = cardprops.cardGameObject1.GetComponent<MemoryCard>().Symbol;
                    cardprops.cardGameObject1.transform.GetChild(3).GetComponent<AudioSource>().Play();
                    cardprops.cardGameObject1.GetComponent<Animator>().PlayInFixedTime("CardRotation");
                }
                else if (cardprops.cardSymbol2 == "none")
                {
                    cardprops.cardGameObject2 = hit.transform.gameObject;
                    cardprops.cardGameObject2.GetComponent<BoxCollider>().enabled = false;
                    cardprops.cardSymbol2 = cardprops.cardGameObject2.GetComponent<MemoryCard>().Symbol;
                    cardprops.cardGameObject2.transform.GetChild(3).GetComponent<AudioSource>().Play();
                    cardprops.cardGameObject2.GetComponent<Animator>().PlayInFixedTime("CardRotation");
                }
                clicked = false;
            }
            Debug.DrawLine(ray.origin, hit.point); //just to view the ray
        }
    }

    void CompareCards()
    {
        if (cardprops.cardSymbol1 != "none" && cardprops.cardSymbol2 != "none")
        {
            timer += 1 * Time.deltaTime;

            if (timer > 0.45f)
            {

                // The object comparison keeps a single card from counting as a pair. Symbols come
                // from each card's texture name, so equal textures make a match.
                if (!cardprops.cardGameObject1.Equals(cardprops.cardGameObject2) && cardprops.cardSymbol1.Equals(cardprops.cardSymbol2))
                {
                    Destroy(cardprops.cardGameObject1);
                    cardCounter++;
                    GameObject explode = Instantiate(ExplosionFX, cardprops.cardGameObject1.transform.position, Quaternion.identity);
                    Destroy(explode, 3.0f);

                    Destroy(cardprops.cardGameObject2);
                    cardCounter++;
                    GameObject explode2 = Instantiate(ExplosionFX, cardprops.cardGameObject2.transform.position, Quaternion.identity);
                    Destroy(explode2, 3.0f);
                }

                timer = 0;
                // Runs for matches and mismatches alike, turning the cards back before the slots
                // are cleared.
                cardprops.cardGameObject1.GetComponent<Animator>().Play("CardRotationBack");
                cardprops.cardGameObject2.GetComponent<Animator>().Play("CardRotationBack");
                ResetCardProps();
            }
        }

        if (cardlimit <= cardCounter)
        {
            MenuHUD.SetActive(true);
        }
    }

    void ResetCardProps()
    {
        if (cardprops.cardGameObject1 != null)
        {
            cardprops.cardGameObject1.transform.eulerAngles = Vector3.zero;
            cardprops.cardGameObject1.GetComponent<BoxCollider>().enabled = true;
        }
        cardprops.cardGameObject1 = null;
        cardprops.cardSymbol1 = "none";

        if (cardprops.cardGameObject2 != null)
        {
            cardprops.cardGameObject2.transform.eulerAngles = Vector3.zero;
            cardprops.cardGameObject2.GetComponent<BoxCollider>().enabled = true;
        }
        cardprops.cardGameObject2 = null;
        cardprops.cardSymbol2 = "none";
    }

    void StartAnimation()
    {
        GameObject cardInstance = null;
        animationTimer += 1 * Time.deltaTime;

        if (animationCardCounter < cardlimit)
        {
            if (animationTimer > 0.1f)
            {
                // Every fifth card starts a new row. Card 0 gives rowCount 1 and position (-8, 1,
                // 0); card 7 is in row 2, item 2, at (-4, -1, 0); 20 cards fill four rows of five.
                if (animationCardCounter % 5 == 0)
                {
                    itemCount = 0;
                    rowCount++;
                }

                cardInstance = Instantiate(CardGO, new Vector3(-8 + 2 * itemCount, 3 + (-2 * rowCount), 0), Quaternion.identity);
                // Dealt placeholders have no collider, so they can't be clicked, and they all show
                // cardMotive[1].
                cardInstance.transform.gameObject.GetComponent<BoxCollider>().enabled = false;
                cardInstance.transform.SetParent(CardStackGO.transform, false);
                cardInstance.transform.GetChild(1).GetComponent<Renderer>().material.mainTexture = cardMotive[1];

                GameObject explode = Instantiate(ExplosionStarFX, cardInstance.transform.position, Quaternion.identity);
                Destroy(explode, 3.0f);

                itemCount++;
                animationCardCounter++;
                animationTimer = 0;
            }
        }
        else
        {
            // Removes the placeholders and resets the layout counters, so StartGame places the
            // real cards on the same grid starting again at row 1.
            foreach (Transform child in CardStackGO.transform)
            {
                Destroy(child.gameObject);
            }
            intList.Clear();
            cardCounter = 0;
            itemCount = 0;
            rowCount = 0;
            gameIsReady = false;
            StartGame();
        }
    }

    void StartGame()
    {
        System.Random rand = new System.Random();
        int randomInt;

        //fill list with cardlimit/2 randomNumber
        for (int i = 0; i < (cardlimit / 2); i++)
        {
            // Draws only values not already in the list. Next(0, 19) yields 0 to 18, so with
            // cardlimit 20 ten different indices are chosen, and cardMotive must hold at least 19
            // textures.
            do
            {
                randomInt = rand.Next(0, cardlimit - 1);
            }
            while (intList.Contains(randomInt));

            intList.Add(randomInt);
        }

        //double list
        int seq = 2;
        // Concatenates the list with itself; for example, [4, 9] becomes [4, 9, 4, 9], so each
        // index appears exactly twice.
        List<int> doubleNumbers = Enumerable.Range(0, seq).SelectMany(e => intList, (e, x) => x).ToList();
        intList.Clear();
        intList = doubleNumbers;


        //shuffle list
        var rnd = new System.Random();
        // Ordering by a random key for each item shuffles the pairs across the grid.
        var reshuffledNumbers = new List<int>(intList.OrderBy(item => rnd.Next()));
        intList.Clear();
        intList = reshuffledNumbers;

        for (int i = 0; i < cardlimit; i++)
        {
            if (i % 5 == 0)
            {
                itemCount = 0;
                rowCount++;
            }

            GameObject cardInstance = Instantiate(CardGO, new Vector3(-8 + 2 * itemCount, 3 + (-2 * rowCount), 0), Quaternion.identity);
            cardInstance.transform.SetParent(CardStackGO.transform, false);
            // The list holds cardlimit entries at this point, so the fallback to cardMotive[1]
            // applies only if the list is shorter.
            if (intList.Count > i)
            {
                cardInstance.transform.GetChild(1).GetComponent<Renderer>().material.mainTexture = cardMotive[intList[i]];
            }
            else
            {
                cardInstance.transform.GetChild(1).GetComponent<Renderer>().material.mainTexture = cardMotive[1];
            }
            itemCount++;
        }
        gameIsReady = true;
    }

    /// <summary>
    /// Resets the counters so Update runs StartAnimation again from card zero. The ResetCardProps
    /// call afterwards clears any half-made selection.
    /// </summary>
    public void RestartGame()
    {
        intList.Clear();
        animationCardCounter = 0;
        cardCounter = 0;
        itemCount = 0;
        rowCount = 0;
        gameIsReady = false;
        StartAnimation();
        ResetCardProps();
    }

}
