/*
 * Copies the game state's infection level into the slider every frame.
 */
using Cybevex.Clicker;
using UnityEngine;
using UnityEngine.UI;

public class InfectionLevel : MonoBehaviour
{
    public Slider slider;
    
    private void Update()
    {
        slider.value = Main.gameState.InfectionLevel();
    }
}
