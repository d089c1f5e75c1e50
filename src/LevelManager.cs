/*
 * Sets up a level on load: water render order, rigidbody spin limits, an analytics start event, an
 * optional additive scene, a music fade and the world's ambient sound. GetNextCrewGuy hands out
 * crew prefabs in turn from CrewManager, and OnDisable stops the ambient sound and the SFX bus.
 */
using System;
using DarkTonic.MasterAudio;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : Singleton<LevelManager> {

    public int levelStars;
    public LayerMask wheelLayerMask;
    public LayerMask waterLayerMask;
    public LayerMask selfMovingLayerMask;
    public Material waterMaterial;
    [PreFabOverride]
    public string addScene = string.Empty;
    private int crewCounter;
    private bool loadScene = true;
    private PlaySoundResult ambientSound;


    public void Awake() {
        // 2011 draws the water just after default opaque geometry at queue 2000.
        this.waterMaterial.renderQueue = 2011;
        this.SetMaxAngularVelocity();

        // Google Analytics track 
        AndroidGoogleAnalytics.instance.SendEvent(
                   "Action",
                   "Started",
                   "World_" + GameManager.Instance().currentWorld + "Level_" + GameManager.Instance().currentLevel,
                    (long)Time.timeSinceLevelLoad
                   );

        // The extra scene loads alongside the current one rather than replacing it.
        if(this.addScene != string.Empty && this.loadScene) {
            SceneManager.LoadScene(this.addScene, LoadSceneMode.Additive);
        }
    }

    private void SetMaxAngularVelocity() {
        // Only rigidbodies present at this Awake are raised to 100; ones created later keep their
        // own limit.
        Rigidbody[] rs = (Rigidbody[])FindObjectsOfType(typeof(Rigidbody));
        for(int i = 0; i < rs.Length; i++) {
            rs[i].maxAngularVelocity = 100;
        }
    }

    private void Start() {
        if(GameManager.Instance().useMusic) { 
            // Fades the playlist controller to zero volume over one second.
            MasterAudio.FadePlaylistToVolume("PlaylistController", 0f, 1f);
        }
        // World 3, for example, plays "ambient_world3" at half volume; the result is kept so
        // OnDisable can stop it.
        this.ambientSound = MasterAudio.PlaySound("ambient_world" + GameManager.Instance().currentWorld, 0.5f);
    }

    private void OnDisable() {
        if(this.ambientSound != null) {
            this.ambientSound.ActingVariation.VarAudio.Stop();
        }
        MasterAudio.StopBus("SFX");
    }

    private void Update() {
    }

    /// <summary>
    /// A single counter serves every crew index and wraps at the length of the crew asked for. For
    /// example, with 3 prefabs the order is 0, 1, 2, 0; a shorter crew takes the counter modulo its
    /// length.
    /// </summary>
    public GameObject GetNextCrewGuy(int pNumber) {
        GameObject go = Instantiate(Singleton<CrewManager>.Instance.crews[pNumber].crewPrefabs[this.crewCounter % Singleton<CrewManager>.Instance.crews[pNumber].crewPrefabs.Length]);
        this.crewCounter++;
        if(this.crewCounter >= Singleton<CrewManager>.Instance.crews[pNumber].crewPrefabs.Length) {
            this.crewCounter = 0;
        }

        return go;
    }
}
