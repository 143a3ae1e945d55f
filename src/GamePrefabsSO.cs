/*
 * An editor-created asset that groups a camera object, an enemy health-bar canvas, a layer mask,
 * and the menu, game, win and lose audio clips.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GamePrefabs", menuName = "Game prefabs", order = 0)]
public class GamePrefabsSO : ScriptableObject
{
    [Prefix("Камера для магазина")]
    public GameObject mannequinCamera;
    [Prefix("Бар здоровья противников")]
    public Canvas canvasHealthBar;
    [Prefix("Маска для падений объектов")]
    public LayerMask onDeathFallLayerMask;

    public AudioClip menuMusic;
    public AudioClip gameMusic;
    public AudioClip winSound;
    public AudioClip loseSound;
}
