/*
 * Plays the success screen. The canvas group fades in while the panel slides up from
 * movementDistance below. It holds for stayDuration, then fades out while rising by
 * movementDistance. Finally it restores the panel's position and calls callback, which GameManager
 * uses to continue its state machine.
 */
using UnityEngine;
using LanvaVex;
using System; //Para popear el Call back ACTION
using DG.Tweening;
using UnityEngine.UI;

public class UiCorrectScreenScript : SisyphusUiBehavior
{

    [SerializeField] CanvasGroup canvasGroup;
    [SerializeField] Transform panel;
    [SerializeField] float movementDistance;
    [SerializeField] float fadeDuration;
    [SerializeField] float stayDuration;

    /// <para>Para testear este script, usar TestFlow</para>

    [ExposeMethodInEditor]
    public void TestFlow()
    {
        DoFlow(() => { Debug.Log("done!"); });
    }

    public void DoFlow(Action callback)
    {
        // The world position is saved so the panel can be put back after the rise and reused on
        // the next run.
        Vector2 startingPosition = panel.transform.position;


        DOTween.To( () =>  canvasGroup.alpha , (x) => canvasGroup.alpha = x , 1 , fadeDuration);//fading

        // With From(), the tween starts at the lowered y and ends at the current one.
        panel.transform.DOLocalMoveY(panel.transform.localPosition.y - movementDistance, fadeDuration).From().OnComplete(() => //mover de posiciones
        {
            WaitAnd(stayDuration, () =>
            {
                DOTween.To(() => canvasGroup.alpha, (x) => canvasGroup.alpha = x, 0, fadeDuration);//fading
                panel.transform.DOLocalMoveY(panel.transform.localPosition.y + movementDistance, fadeDuration).OnComplete(() =>
                {
                    panel.transform.position = startingPosition;
              
                    callback();  

                });
            });
        });
        

    }
}
