/*
 * Replaces the sprite on start with the one SpriteController.Instance.GetSprite returns for the
 * current sprite.
 */
using UnityEngine;

public class ObstacleSpriteSwitcher : MonoBehaviour
{
    public ObstacleSpriteSwitcher()
    {
    }

    void Start()
    {
        SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
        sprite.sprite = SpriteController.Instance.GetSprite(sprite.sprite);
    }
}
