/*
 * Runs the game loop as a state machine over Estado. Each step sets estado and then calls
 * ComprobarEstado, which acts on the current value. Generation asks LevelGenerator for a room,
 * which reports back through GenerationOver. A timed display phase follows, then the scramble
 * subscribers run, then play starts. Pressing Return during play compares results; success returns
 * to Generate and failure reloads the scene. Each path runs through a UI flow that calls
 * ComprobarEstado again when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum Estado
{
    Loading,
    Generate,
    MostrarOrden,
    Scrumbling,
    InGame,
    Compare,
    GameOver
}

public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so other scripts can use it only after this object has awoken.
    /// </summary>
    public static GameManager GM;

    [SerializeField] GameObject player;


    private Estado estado;

    public delegate void Scrumblero();
    public Scrumblero scrumbler_delegate;

    public Scrumblero scrumb_end;

    [SerializeField] UiCorrectScreenScript ui_correct;
    [SerializeField] UiFailScreenScript ui_fail;

    [SerializeField] private float show_time = 3f;
    [SerializeField] private float scrum_time = 3f;
    [SerializeField] private float itera_time = 3f;


    void Awake()
    {
        GM = this;
    }

    private void Start()
    {
        estado = Estado.Generate;
        ComprobarEstado();
    }

    public bool IsInGameState()//para impedir que se pueda mover durante un scrumbling 
    {
        if (estado == Estado.InGame) return true;
        else 
        return false;
    }

    /// <summary>
    /// Callers must set estado first, because this only dispatches on it. Loading does nothing.
    /// </summary>
    public void ComprobarEstado()
    {
        switch (estado)
        {
            case Estado.Loading:
                break;

            case Estado.Generate:
                LevelGenerator.LG.GenerateRoom();
                break;

            case Estado.MostrarOrden:
                estado = Estado.MostrarOrden;
                StartCoroutine(MostrandoOrden());
                break;

            case Estado.Scrumbling:
                StartCoroutine(Scrumbling());
                break;

            case Estado.InGame:
                // Invokes whatever subscribed to the end of scrambling, then enables the player.
                scrumb_end();
                player.SetActive(true);
                break; 
                

            case Estado.Compare:
                Comparar();
                break;

            case Estado.GameOver:// En el caso de perder se reinicia la escena
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                break;

        }
    }

    public void GenerationOver()
    {
        estado = Estado.MostrarOrden;
        Camera_Control.CC.CameraUpdate();
        ComprobarEstado();
    }


    /// <summary>
    /// Steps time down by one each second while it is above -1. With show_time 3 it logs 3, 2, 1
    /// and 0, so it waits four seconds.
    /// </summary>
    IEnumerator MostrandoOrden()
    {
        float time = show_time;

        while (time > -1)
        {
            Debug.Log(time);
            time += -1;
            yield return new WaitForSeconds(1);
        }
        estado = Estado.Scrumbling;
        ComprobarEstado();
    }

    IEnumerator Scrumbling()
    {
       
        scrumbler_delegate();
        yield return new WaitForSeconds(scrum_time);
        estado = Estado.InGame;
        ComprobarEstado();
    }

    void Update()
    {
        // Limited to InGame, so Return does nothing while a comparison or UI flow is running.
        if(Input.GetKeyUp(KeyCode.Return) && estado == Estado.InGame)
        {
           
            BotonCheckear();
        }
    }

    public void BotonCheckear()
    {
        estado = Estado.Compare;
        ComprobarEstado();
    }

    private void Comparar()
    {
        
        if (FurniManager.FM.CompararResultados())
        {
            // The next state is set before the flow starts, because the flow's callback is
            // ComprobarEstado and reads it.
            estado = Estado.Generate;
            ui_correct.DoFlow(ComprobarEstado);
        }
        else
        {
            estado = Estado.GameOver;
            ui_fail.DoFlow(ComprobarEstado);
        }

    }
}
