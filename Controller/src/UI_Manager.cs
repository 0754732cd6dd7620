/*
 * Routes UI button clicks, identified by a string, to panel toggles, audio mute toggles and
 * GameManager calls for starting, pausing and leaving a game. Panels are shown and hidden directly
 * with SetActive. Muting switches an AudioSource volume between zero and a fixed level while
 * flipping the matching on and off icons. SoundPlay lets other code play a clip through the shared
 * sound source.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_Manager : MonoBehaviour
{
    [SerializeField] Canvas UICanvas;

    [SerializeField] GameObject mainMenuPanel;

    [SerializeField] GameObject runningUIPanel;

    [SerializeField] GameObject helpPanel;

    [SerializeField] GameObject creditsPanel;

    [SerializeField] GameObject pausePanel;

    [SerializeField] GameObject pauseButton;

    [SerializeField] GameObject musicOnImage;

    [SerializeField] GameObject musicOffImage;

    [SerializeField] GameObject soundOnImage;

    [SerializeField] GameObject soundOffImage;

    [SerializeField] AudioSource musicSource;

    [SerializeField] AudioSource soundSource;

    [SerializeField] AudioSource gunSoundSource;

    /// <summary>
    /// The strings must match exactly what the buttons pass, and an unknown string does nothing.
    /// </summary>
    public void OnButtonClick(string button)
    {
        switch (button)
        {
            case ("play"):
                PlayGame();
                break;
            case ("help"):
                Help();
                break;
            case ("credits"):
                Credits();
                break;
            case ("toggle music"):
                ToggleMusic();
                break;
            case ("toggle sound"):
                ToggleSound();
                break;
            case ("pause game"):
                PauseGame();
                break;
            case ("back to menu"):
                BackToMenu();
                break;
            case ("exit"):
                Application.Quit();
                break;
        }
    }

    private void PlayGame()
    {
        Debug.Log("play game");
        mainMenuPanel.SetActive(false);
        pauseButton.SetActive(true);
        Debug.Log("START GAME RUNNING LOGIC HERE");
        //Invoke start game through GM
        GameManager.Instance.StartFirstGame();
    }

    private void Help()
    {
        Debug.Log("open help panel");
        // Help toggles rather than opens, so the same button also closes the panel.
        helpPanel.SetActive(!helpPanel.active);
    }

    private void Credits()
    {
        Debug.Log("open credits panel");
        mainMenuPanel.SetActive(false);
        creditsPanel.SetActive(true);
    }

    private void PauseGame()
    {
        Debug.Log("toggle pause panel");
        // The panel and the game pause are both toggles. They stay in step only if nothing else
        // toggles one of them without the other.
        pausePanel.SetActive(!pausePanel.active);
        Debug.Log("PAUSE/ RESUME GAMEPLAY LOGIC HERE");
        // Call toggle pause game
        GameManager.Instance.TogglePauseGame();
    }

    private void BackToMenu()
    {
        creditsPanel.SetActive(false);
        pausePanel.SetActive(false);
        Debug.Log("End game and go back to menu");
        Debug.Log("END GAME LOGIC HERE");
        // inform GM of backtomenu
        GameManager.Instance.BackToMenu();
        // The main menu is shown only after GameManager has handled the return.
        mainMenuPanel.SetActive(true);
    }

    private void ToggleMusic()
    {
        Debug.Log("toggle music");
        // The icons are flipped rather than set, so they rely on exactly one of each pair being
        // active at the start.
        musicOffImage.SetActive(!musicOffImage.active);
        musicOnImage.SetActive(!musicOnImage.active);
        //toggle music logic
        if (musicSource.volume == 0)
        {
            musicSource.volume = 0.2f;
        }
        else
        {
            musicSource.volume = 0;
        }
    }

    private void ToggleSound()
    {
        Debug.Log("toggle sound");
        soundOnImage.SetActive(!soundOnImage.active);
        soundOffImage.SetActive(!soundOffImage.active);
        // Each source is flipped based on its own current volume. The two stay in step only if
        // both start muted or both start audible.
        if (soundSource.volume == 0)
        {
            soundSource.volume = 1f;
        }
        else
        {
            soundSource.volume = 0;
        }

        if (gunSoundSource.volume == 0)
        {
            gunSoundSource.volume = 1f;
        }
        else
        {
            gunSoundSource.volume = 0;
        }
    }

    public void SoundPlay(AudioClip clip)
    {
        // Replaces the clip on the shared source, so a new call restarts that source with the new
        // clip.
        soundSource.clip = clip;
        soundSource.Play();
    }
}
