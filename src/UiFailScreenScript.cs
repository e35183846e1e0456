/*
 * Plays the failure screen. The canvas group fades in, each picture box slides up from below and
 * the text box drops from above. After stayDuration each of them fades the group out and moves
 * away again. Only the text box's completion restores all positions and calls callback. Every
 * picture box also starts its own fade-out of the same canvas group.
 */
using System.Collections.Generic;
using UnityEngine;
using LanvaVex;
using System; //Para popear el Call back ACTION
using DG.Tweening;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public class UiFailScreenScript : SisyphusUiBehavior
{

    [SerializeField] CanvasGroup canvasGroup;
    [SerializeField] Transform textBox;
    [SerializeField] List<Transform> pictureBoxes;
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
        DOTween.To(() => canvasGroup.alpha, (x) => canvasGroup.alpha = x, 1, fadeDuration);//fading

        float textBoxStartingY = textBox.position.y;

        // Maps each starting world position to its box. Boxes that share a starting position keep
        // only the last one, so only that one is restored.
        Dictionary<Vector2, Transform> objectsToStartingPoint = new Dictionary<Vector2, Transform>();

        pictureBoxes.ForEach(a => objectsToStartingPoint[a.transform.position] = a);
        
        pictureBoxes.ForEach(p =>
        {
           
            p.transform.DOLocalMoveY(p.transform.localPosition.y - movementDistance, fadeDuration).From().OnComplete(() => //mover de posiciones
            {
                WaitAnd(stayDuration, () =>
                {
                    DOTween.To(() => canvasGroup.alpha, (x) => canvasGroup.alpha = x, 0, fadeDuration);//fading
                    p.transform.DOLocalMoveY(p.transform.localPosition.y + movementDistance, fadeDuration);
                   
                });
            });
        });


        // With From(), the text starts movementDistance above and settles at its current y.
        textBox.transform.DOLocalMoveY(textBox.transform.localPosition.y + movementDistance, fadeDuration).From().OnComplete(() => //mover de posiciones
        {
            WaitAnd(stayDuration, () =>
            {
                DOTween.To(() => canvasGroup.alpha, (x) => canvasGroup.alpha = x, 0, fadeDuration);//fading
                textBox.transform.DOLocalMoveY(textBox.transform.localPosition.y - movementDistance, fadeDuration).OnComplete(() =>
                {
                    // Only y is restored. The stored Vector2 positions also set z to 0 when
                    // assigned back.
                    textBox.transform.position = new Vector2 (textBox.transform.position.x, textBoxStartingY);
                    foreach (KeyValuePair<Vector2, Transform> entry in objectsToStartingPoint)
                    {
                        objectsToStartingPoint[entry.Key].position = entry.Key;
                    }

                    callback();

                });
            });
        });
    
    }

    
}
