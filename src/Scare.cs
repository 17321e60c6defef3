using UnityEngine;

/// <summary>
/// Cycles between waiting emissionDelay seconds and emitting for emitTime; the defaults give about
/// six seconds per cycle.
/// </summary>
public class Scare : SmartsObject {

    // The rate at which the smarts will be drain.
    public float smartsDrainRate;
	public bool wasInRange;			// If balthazar was in range. This is used to know when the scare has left his range. (Important so that it can reverse its effects).

	// Emission Counters
	public float emissionDelay = 3f;
	public float emitTime = 3f;
	public float emissionCounter;
	public bool emission;				// Is the scare emitting particles currently?
	public float emitCounter;


	// Use this for initialization
	public override void Start () {
		base.Start();
		this.emissionCounter = this.emissionDelay;
		this.emitCounter = this.emitTime;
	}
	
	// Update is called once per frame
	public virtual void FixedUpdate () {

		// Delay for sprite glow and particle effect.
		if (emissionCounter > 0 && !emission) {
			// Counts down only while not emitting.
			emissionCounter -= Time.fixedDeltaTime;
		}
		// Gettin ready to Emit stuff.
		else if (!emission) {
			this.startEmitting();
			// Reset here so the next wait starts from the full delay once emission ends.
			emissionCounter = this.emissionDelay;
		}
		// Emitting.
		else {
			Emit();
		}
		float distance = getDistanceFromBalthazar();
		// wasInRange makes reverseScare run once, on the tick Balthazar leaves range.
		if (isInRange()) {
			// When Balthazar first touches the scare.
			wasInRange = true;
			// Send distance just in case we want to add modifications to the smart drain system.
			drainSmarts(distance);
			// Scare him if his smarts are too low.
			if (b.smarts < 0.1) {
				scareBalthazar(distance);
			}
		}
		else if (wasInRange) {
			// When Balthazar releases the scare.
			this.reverseScare();
			wasInRange = false;
		}
	}

    /* This is called when the scare is about to start particle emission.
     * It sets a bool that marks the scare as emitting.
     */
	public virtual void startEmitting() {

		emission = true;
	}

    /* Checks if the counter has ended.
	 * If it has, the emission gets turned off.
	 */
	public virtual void Emit() {
		if (emitCounter > 0) {
			emitCounter -= Time.fixedDeltaTime;
		}
		else {
			endEmission();
		}
	}

    /* Ends the emission. Resetting all the required variables to restart an emission cycle.
     */
	public virtual void endEmission() {
		emission = false;
		emitCounter = emitTime;
	}
	
    /* Resets the scare's effects.
     */
	public virtual void reverseScare() {
		b.disableScareParticleSystem();
	}

    /* Inherited by the children to provide the scare specialized effects.
     */
	public virtual void scareBalthazar(float v) {

	}

    /* Satrts draining Balthazar's smarts and enables the particle effect.
     * Parameters:
     * - distance: The distance from Balthazar. Used to modify the drain rate.
     */
	public virtual void drainSmarts(float distance) {
		// Clamps at zero: smarts 0.05 with a rate of 0.1 becomes 0, not -0.05; an exact match also
		// ends at 0.
		if (b.smarts - smartsDrainRate > 0) {
			b.smarts = b.smarts - smartsDrainRate;
		}
		// Smarts can't be lower that 0.
		else {
			b.smarts = 0;
		}

		// Called on every in-range tick, with the drain rate as the strength.
		b.enableScareParticleSystem(smartsDrainRate);
	}
}
