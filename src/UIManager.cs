/*
 * Toggles a menu with the Cancel button and refreshes the jump and fall counts from the scene's
 * GameStatus each time the menu opens.
 */
using UnityEngine;
using TMPro;

public class UIManager : MonoBehaviour
{
    GameStatus gameStatus;
    [SerializeField] GameObject Menu;
    [SerializeField] TextMeshProUGUI jumpsText;
    [SerializeField] TextMeshProUGUI fallsText;

    void Start()
    {
        // Looked up once at start; every later refresh reads its counts from this instance.
        gameStatus = FindObjectOfType<GameStatus>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            Debug.Log("Escape key pressed");
            ToggleUI(Menu);
            
        }
    }

    void ToggleUI(GameObject ui)
    {
        if(ui.gameObject.activeSelf)
        {
            ui.gameObject.SetActive(false);
        }
        else
        {
            // Text is filled before activation, so the menu's first visible frame already shows
            // current counts.
            UpdateStatsText();
            ui.gameObject.SetActive(true);
        }
        
    }

    void UpdateStatsText()
    {
        jumpsText.text = gameStatus.jumps.ToString() + " Jumps";
        fallsText.text = gameStatus.falls.ToString() + " Falls";
    }

}
