/*
 * Shows the player's health as up to ten bubble objects. Every frame, it reads the player's
 * remaining health, converts it to a bubble count of one per ten points, and turns that many
 * bubbles on and the rest off.
 */
using UnityEngine;

public class Health_UI : MonoBehaviour
{
    [SerializeField] private GameObject healthBubble01;
    [SerializeField] private GameObject healthBubble02;
    [SerializeField] private GameObject healthBubble03;
    [SerializeField] private GameObject healthBubble04;
    [SerializeField] private GameObject healthBubble05;
    [SerializeField] private GameObject healthBubble06;
    [SerializeField] private GameObject healthBubble07;
    [SerializeField] private GameObject healthBubble08;
    [SerializeField] private GameObject healthBubble09;
    [SerializeField] private GameObject healthBubble10;
    [SerializeField] private float health;
    [SerializeField] private int bubbleAmount;

    // Start is called before the first frame update
    void Start()
    {
        // The first Update replaces this with the player's real health before anything is drawn.
        health = 100;
    }

    // Update is called once per frame
    void Update()
    {
        BubblesToShow();
        UpdateVisuals();
    }

    private void UpdateVisuals()
    {
        // Bubble n is shown when bubbleAmount exceeds n-1, so the first bubbleAmount bubbles are
        // on. A count above ten shows all ten, and a count below one shows none.
        if (bubbleAmount > 0)
        {
            healthBubble01.SetActive(true);
        }
        else
        {
            healthBubble01.SetActive(false);
        }

        if (bubbleAmount > 1)
        {
            healthBubble02.SetActive(true);
        }
        else
        {
            healthBubble02.SetActive(false);
        }

        if (bubbleAmount > 2)
        {
            healthBubble03.SetActive(true);
        }
        else
        {
            healthBubble03.SetActive(false);
        }

        if (bubbleAmount > 3)
        {
            healthBubble04.SetActive(true);
        }
        else
        {
            healthBubble04.SetActive(false);
        }

        if (bubbleAmount > 4)
        {
            healthBubble05.SetActive(true);
        }
        else
        {
            healthBubble05.SetActive(false);
        }

        if (bubbleAmount > 5)
        {
            healthBubble06.SetActive(true);
        }
        else
        {
            healthBubble06.SetActive(false);
        }

        if (bubbleAmount > 6)
        {
            healthBubble07.SetActive(true);
        }
        else
        {
            healthBubble07.SetActive(false);
        }

        if (bubbleAmount > 7)
        {
            healthBubble08.SetActive(true);
        }
        else
        {
            healthBubble08.SetActive(false);
        }

        if (bubbleAmount > 8)
        {
            healthBubble09.SetActive(true);
        }
        else
        {
            healthBubble09.SetActive(false);
        }

        if (bubbleAmount > 9)
        {
            healthBubble10.SetActive(true);
        }
        else
        {
            healthBubble10.SetActive(false);
        }
    }

    private void BubblesToShow()
    {
        // Polled every frame, so the display follows damage and regeneration without needing any
        // event.
        health = Player.Instance.GetComponent<CharacterHealth>().GetRemainingHealth();
        // The int cast truncates toward zero: 100 gives 10 bubbles, 95 gives 9 and 9 gives 0.
        // Negative health such as -15 gives -1, which also shows no bubbles.
        bubbleAmount = (int)(health / 10);
    }
}
