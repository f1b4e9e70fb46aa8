/*
 * Swaps the level's environment prefab and applies its lighting and fog whenever the level
 * changes. GameState.currentLevelSpec is the shared record of what is loaded: LoadEnvironment
 * skips work when it already matches unless forced, and IsCurrent compares against it. After each
 * reload, particleSystems holds the new instance's particle systems.
 */
using System;
using UnityEngine;
using Cybevex.Clicker;

public class EnvironmentManager
{
  private GameState gameState;
  private GameObject currentLevelInstance;
  public ParticleSystem[] particleSystems;

  public EnvironmentManager(GameState gs)
  {
    this.gameState = gs;
  }

  public void LoadEnvironment(Level level, bool force = false)
  {
    // Passing force rebuilds the instance even for the same spec.
    if(force || this.gameState.currentLevelSpec != level.spec) {
      if(this.currentLevelInstance != null) {
        // With zero delay the old instance is still destroyed only after the current update loop,
        // not immediately.
        UnityEngine.Object.Destroy(this.currentLevelInstance, 0.0f);
      }

      // Awake is called on components of the prefab asset itself, before it is instantiated.
      foreach(ParticleNumSync pns in level.spec.environment.GetComponentsInChildren<ParticleNumSync>()){
        pns.Awake();
      }

      this.currentLevelInstance = UnityEngine.Object.Instantiate<GameObject>(level.spec.environment);
      // Recorded before the lighting block, which reads its values back through gameState.
      this.gameState.currentLevelSpec = level.spec;

      RenderSettings.skybox = this.gameState.currentLevelSpec.lightingSpec.skybox;
      RenderSettings.ambientMode = this.gameState.currentLevelSpec.lightingSpec.ambientMode;
      RenderSettings.ambientEquatorColor = this.gameState.currentLevelSpec.lightingSpec.ambientEquatorColor;
      RenderSettings.ambientGroundColor = this.gameState.currentLevelSpec.lightingSpec.ambientGroundColor;
      RenderSettings.ambientSkyColor = this.gameState.currentLevelSpec.lightingSpec.ambientSkyColor;
      RenderSettings.fog = this.gameState.currentLevelSpec.lightingSpec.fog;
      RenderSettings.fogMode = this.gameState.currentLevelSpec.lightingSpec.fogMode;
      RenderSettings.fogColor = this.gameState.currentLevelSpec.lightingSpec.fogColor;
      RenderSettings.fogDensity = this.gameState.currentLevelSpec.lightingSpec.fogDensity;
      RenderSettings.fogStartDistance = this.gameState.currentLevelSpec.lightingSpec.fogStartDistance;
      RenderSettings.fogEndDistance = this.gameState.currentLevelSpec.lightingSpec.fogEndDistance;
      // Only refreshed on a reload; it is null until the first load.
      particleSystems = this.currentLevelInstance.GetComponentsInChildren<ParticleSystem>();
    }
  }

  public bool IsCurrent(Level level) {
    return this.gameState.currentLevelSpec == level.spec;
  }
}
