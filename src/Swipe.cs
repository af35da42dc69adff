using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the first touch into either a swipe (released before 0.2 s) or a drag (held longer),
/// driving Dash.
/// </summary>
public class Swipe : MonoBehaviour
{
    #region variaveis

    public Dash dash;

    //Variaveis de utilidade
    public bool tap;    //Check de inicio do Touch
    public Vector2 startTouch,  //Posição de inicio do Touch
                    endTouch,    //Posição de Final do Touch
                    swipeDelta; //Variavel de Intensidade do movimento

    public bool isToutching; //Check se houve touch
    public bool isDragging;  //Check se há intenção de arrastar 

    public float angle;      //angle em radianos;
    #endregion

    #region outros

    bool interruptor;

    #endregion

    

    void Update()
    {
        #region TouchData
        // Cleared every frame so tap is true only on the frame a touch begins.
        tap = false; //Definir tap como false todo update, para registrar o proximo toque e poder utilizar em funções futuras

        if (Input.touches.Length != 0)
        {
            //Touch started?
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                tap = true; //Registrar o toque
                isToutching = true; //Ocorreu toque
                startTouch = Input.touches[0].position; //Registrar a posição do Toque
                StartCoroutine(DragTimer()); //Inicar o cronometro que define dragging state
            }
            //Touch ended and finger off?
            else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
            {
                //Verificar se dragging foi false para agir como swipe
                if (!isDragging)
                {       
                    // A touch released before DragTimer fires counts as a swipe and dashes once.
                    SwipeAction();
                }

                endTouch = Input.touches[0].position;
                // Called on every release, swipe or drag, after endTouch is set.
                dash.ReleaseCheck();
                
                Reset();
            }
        }
        #endregion

        #region Mecanica do Movimento

        // Reset each frame so DragAction never acts on a stale delta once the touch ends.
        swipeDelta = Vector2.zero; //Essa variável registrará o input

        //Aqui o input sendo registrado na variavel
        if (isToutching)
        {
            //Se estiver em Mobile
            if (Input.touches.Length > 0)
            {
                swipeDelta = Input.touches[0].position - startTouch;
            }
            else if (Input.GetMouseButton(0))
            {
                // Mouse fallback only runs when no touch exists; startTouch is only set by
                // touches, so it is zero here.
                swipeDelta = (Vector2)Input.mousePosition - startTouch;
            }

            //Verificar se dragging
            if (isDragging)
            {
                DragAction();
            }
        }

        #endregion
    }

    /// <summary>
    /// Steers by sign only: any rightward offset moves +1, leftward -1, exactly zero does nothing.
    /// </summary>
    void DragAction()
    {
        //Movimentação do "JoyStick"

        if (swipeDelta.x > 0)
        {

            dash.Move(1);

        }
        else if (swipeDelta.x < 0)
        {

            dash.Move(-1);

        }

    }

    void SwipeAction()
    {
        //Movimentação instantanea
        dash.DashPlayer(swipeDelta);
        // Clears state before Update's own Reset; the later endTouch read is unaffected.
        Reset();

    }

    IEnumerator DragTimer()
    {
        // A touch still held after 0.2 s becomes a drag; released earlier, isToutching is false
        // and nothing changes.
        yield return new WaitForSeconds(.2f);
        if (isToutching)
        {
            isDragging = true;
        }
    }

    /// <summary>
    /// Ends the gesture and stops its pending DragTimer, so it can't turn the next touch into a drag.
    /// </summary>
    void Reset() //Zerar as variaveis
    {
        StopAllCoroutines();
        startTouch = swipeDelta = Vector2.zero;
        isToutching = false;
        isDragging = false;
        interruptor = false;

    }
}
