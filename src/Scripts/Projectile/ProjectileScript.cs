/*
 * A pooled projectile that moves in a straight line, wraps around the screen and returns itself to
 * its pool once its lifetime runs out. When the pool spawns it, reset restores the lifetime and
 * picks a velocity from a random or fixed angle, and set can then replace the position and
 * velocity.
 */
using UnityEngine;

public class ProjectileScript : UnityEngine.MonoBehaviourPoolItem
{
  public enum Angle
  {
    Fixed,
    Random,
  };
  
  [Tooltip("0 degrees is upwards, +ve angle is Clockwise")]
  public float fixedAngle;
  public Angle angleSelection = Angle.Random;
  
  [SerializeField] private float k_minSpeed      = 1.0f;
  [SerializeField] private float k_maxSpeed      = 3.0f;
  [SerializeField] private float k_lifeInSeconds = 3.0f;
  
  private Vector2 m_velocity;
  private float   m_lifeRemaining;
  
  public override void reset()
  {
    // re-initialize here!
    
    m_lifeRemaining = k_lifeInSeconds;
    
    // compute a velocity vector
    generateVelocity();
  }
  
  public float getLifeRemaining()
  {
    return (m_lifeRemaining);
  }
  
  /// <summary>
  /// vel is scaled by a new random speed in [k_minSpeed, k_maxSpeed], so a unit vector yields a
  /// speed in that range.
  /// </summary>
  public void set(Vector2 pos, Vector2 vel)
  {
    transform.localPosition = pos;
    
    // generate a speed on the fly
    float speed = Random.Range(k_minSpeed, k_maxSpeed);
    
    // compute a velocity
    m_velocity = vel * speed;
  }
  
  // Use this for initialization
  void Start () 
  {
  }
  
  // Update is called once per frame
  void Update () 
  {
    updateMovement();
    Helpers.doWrapAround(gameObject);
    
    // update lifetime
    m_lifeRemaining -= Time.deltaTime;
    if (m_lifeRemaining < 0.0f)
    {
      returnToPool();  
    }
  }
    
  private void updateMovement()
  {
    transform.localPosition += new Vector3(m_velocity.x*Time.deltaTime, m_velocity.y*Time.deltaTime, 0); 
  }
  
  private void generateVelocity()
  {
    float angleRad;
    
    // The fixed angle is measured clockwise from up, and is turned into counterclockwise from +x:
    // fixedAngle 90 gives 0 radians, pointing right.
    if (angleSelection == Angle.Random)
      angleRad = Random.Range(0.0f, Maths.TwoPI); 
    else
      angleRad = (90.0f-fixedAngle) * Mathf.Deg2Rad;
    
    float speed = Random.Range(k_minSpeed, k_maxSpeed);

    m_velocity = new Vector2(speed * Mathf.Cos(angleRad),
                             speed * Mathf.Sin(angleRad)); 
  }
}
