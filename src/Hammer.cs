/*
 * Component on each hammer prefab. It carries the power bar, the swing centre point, the trail,
 * hit effects, a product id and the renderers. Start records the bar's full height and empties the
 * bar, and SetBarAmount scales it between zero and that height.
 */
using UnityEngine;
using CodeStage;
using CodeStage.AntiCheat;
using CodeStage.AntiCheat.ObscuredTypes;

public class Hammer : MonoBehaviour 
{
	public Transform bar; 
	private float barMax;
	
	public Transform centerPoint;
	public MeleeWeaponTrail trail;
	public bool drawGizmos;

    public ParticleSystem hitParticles;
    public AudioClip hitSound, flourishSound;

    public Renderer[] renderers;

    public string productId;

    public void Start()
    {
        // barMax must be read before SetBarAmount(0) shrinks the bar. A SetBarAmount call made
        // before Start would lerp toward 0.
        barMax = bar.localScale.y;
        SetBarAmount(0);
    }

    public float ReturnSwingMultiplier()
    {
        // HammerLogic feeds this local x offset into its speed curve to scale swing duration.
        return centerPoint.localPosition.x;
    }
    
	public void SetBarAmount(float progress)
	{
        var newScale = bar.localScale;
        // Mathf.Lerp clamps progress to 0..1. With barMax 2, a progress of 0.25 gives 0.5 and 1.3
        // gives 2.
        newScale.y = Mathf.Lerp(0, barMax, progress);
		bar.localScale = newScale;
	}
	
	public void SetTrail(bool emit)
	{
        trail.Emit = emit;
	}
	
	void OnDrawGizmos()
	{
		if(!drawGizmos) { return; }
		// Radius .75 matches the overlap sphere HammerLogic uses for hits.
		Gizmos.DrawSphere(centerPoint.position, .75f);
	}

    public void PlayHitParticles()
    {
        if(hitParticles != null)
            hitParticles.gameObject.SetActive(true);
    }

    [ContextMenu("Set Ui Visibility")]
    public void SetVisibilityToUI()
    {
        // Renderers get sorting orders 2, 3, 4… in array order; SetVisibilityToHammer differs only
        // in the layer value.
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingLayerName = "Default";
            renderers[i].sortingOrder = 2 + i;
            renderers[i].gameObject.layer = 8;
        }
    }

    public void SetVisibilityToHammer()
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingLayerName = "Default";
            renderers[i].sortingOrder = 2 + i;
            renderers[i].gameObject.layer = 10;
        }
    }
}
