/*
 * An empty MonoBehaviour with no fields or behaviour.
 */
using LanvaVex;
using UnityEngine;
using DG.Tweening;

public class UIManager : MonoBehaviour
{

}
