/*
 * Drives a 2D car through two wheel joints on each physics step. It first decides which wheels
 * touch the ground and reads the body's horizontal speed, then ramps the back motor, or both
 * motors, toward a speed cap, and sets the body's angular velocity to tip it back toward level.
 * Traction and the jammed flag carry state from one step to the next: a slow car lets both wheels
 * drive until its speed passes 1.5. Motor speeds are negative while driving, so each cap is
 * compared with the negated value. The caps are read from Game.current.player.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Player{
public class NewCarController : MonoBehaviour{
    public WheelJoint2D backWheelJoint;
    public WheelJoint2D  frontWheelJoint;
    public Rigidbody2D backWheelRB;
    public Rigidbody2D frontWheelRB;

    public GroundedChecker BackGroundCheck;
    public GroundedChecker FrontGroundCheck;
    public GroundedChecker RotationGroundCheck;

    bool isMotorBackUse;
    bool isMotorFrontUse;
    
    float CurrentSpeed;

    private float maxSpeedFrontMotor = 1000;
    private float maxSpeedBackMotor = 1000;
    /// <summary>
    /// Cap used while traction is Back; it is re-read from the player on every HandleSpeed call.
    /// </summary>
    private float maxSpeedBackMotorStage = 1000;
    private float maxAcceleration = 20;
    private float maxBrakeAcceleration = 20;
    public float maxSpeed = 5;

    float factorSpeed = 1.2f;
    float factorAcceleration = 0.8f;
     
    float extraForce = 10.0f;
    /// <summary>
    /// Set when the car is nearly stopped and cleared above speed 1.5. The gap between 1 and 1.5
    /// keeps it from flipping on every step.
    /// </summary>
    bool jammed;
    public enum CarTraction 
    {
        Back,
        Front,
        Both,
        None
    }

    public enum CarStatus 
    {
        Brake,
        Accelerate,
        Friction,
        Idle
    }
    
    public CarTraction carTraction;
    public CarStatus carStatus;

    Vector2 Right, Left;

    void Start()
    {
        maxSpeedBackMotor = Game.current.player.maxMotorBack;
        carTraction = CarTraction.Back;
        carStatus = CarStatus.Brake;  
        // With the defaults, 0.8 * 1000 / 100 = 8, so maxAcceleration is 8 and
        // maxBrakeAcceleration is 4.
        maxAcceleration = (factorAcceleration * maxSpeedFrontMotor) / 100;
        maxBrakeAcceleration = maxAcceleration / 2;
        isMotorBackUse = false;
        isMotorFrontUse = false;
        Right = new Vector2(transform.right.x, 0);
        Left = new Vector2(-(transform.right.x), 0);
    }

    private void FixedUpdate()
    {
        // Traction and CurrentSpeed must be refreshed before HandleSpeed reads them.
        ConstantUpdate();
        HandleSpeed();
    }

    public void HandleSpeed()
    {    
        maxSpeedBackMotorStage = Game.current.player.maxMotorBackStage;
        JointMotor2D front = frontWheelJoint.motor;
        JointMotor2D back = backWheelJoint.motor;
        // The flags used here were set by the previous step, so a traction change reaches the
        // joints one FixedUpdate later.
        frontWheelJoint.useMotor = isMotorFrontUse;
        backWheelJoint.useMotor = isMotorBackUse;
        if (CurrentSpeed < 1)
        {
            // Forward driving makes motorSpeed negative, so this test holds for any forward motor
            // and mainly rules out a wheel spinning backward faster than 100.
            if (back.motorSpeed < 100 && front.motorSpeed < 100)
            {
                jammed = true;
            }           
        }
        if (jammed && CurrentSpeed > 1.5)
        {
            jammed = false;
        }
        Estabilidade(true);
        if (this.carTraction == CarTraction.Back){
            isMotorBackUse = true;
            isMotorFrontUse = false;
            // The motor speeds up while below the stage cap and brakes only above 110% of it. With
            // a cap of 800, -700 accelerates, -900 brakes, and -850 is left unchanged.
            if (-back.motorSpeed < maxSpeedBackMotorStage)
            {
                carStatus = CarStatus.Accelerate;
                SpeedMotor(backWheelJoint, CarAcceleration(back.motorSpeed)); 
            }else if (-back.motorSpeed > 1.1f*maxSpeedBackMotorStage)
            {
                carStatus = CarStatus.Brake;
                SpeedMotor(backWheelJoint, CarAcceleration(back.motorSpeed));
            }
            
        }
        // Both motors accelerate up to fixed caps, with the front getting half the delta. With
        // traction None, neither block runs, and the motors keep their last speed and useMotor
        // state.
        if (this.carTraction == CarTraction.Both){
            if (-back.motorSpeed < maxSpeedBackMotor)
            {
                carStatus = CarStatus.Accelerate;
                SpeedMotor(backWheelJoint, CarAcceleration(back.motorSpeed));

            }
            if (-front.motorSpeed < maxSpeedFrontMotor)
            {
                carStatus = CarStatus.Accelerate;
                SpeedMotor(frontWheelJoint, (CarAcceleration(front.motorSpeed)/2));
            }
            
            isMotorBackUse = true;
            isMotorFrontUse = true;
        }
    }

    public void CheckTraction()
    {
        if (BackGroundCheck.IsGrounded){
            carTraction = CarTraction.Back;            
        }
        if (!BackGroundCheck.IsGrounded && !FrontGroundCheck.IsGrounded){
            carTraction = CarTraction.None;
        }
        // In the air the traction stays None; on the road it is Both while jammed, otherwise Back.
        else if (jammed){
            carTraction = CarTraction.Both;
        }else{
            carTraction = CarTraction.Back;
        }
    }

    /// <summary>
    /// JointMotor2D is a struct, so each branch edits a copy and writes it back to wheel.motor, or
    /// the change would be lost. Accelerate subtracts, which speeds up forward driving; Brake adds.
    /// Friction removes deltaSpeed percent of the current speed, and Idle stops the motor.
    /// </summary>
    public void SpeedMotor(WheelJoint2D wheel, float deltaSpeed)
    {
        if (carStatus == CarStatus.Accelerate)
        {
            JointMotor2D motor = wheel.motor;
            motor.motorSpeed -= deltaSpeed;
            wheel.motor = motor;
        }
        if (carStatus == CarStatus.Brake)
        {
            JointMotor2D motor = wheel.motor;
            motor.motorSpeed += deltaSpeed;
            wheel.motor = motor;
        }
        if (carStatus == CarStatus.Friction)
        {
            JointMotor2D motor = wheel.motor;
            motor.motorSpeed -= 0.01f*motor.motorSpeed * deltaSpeed;
            wheel.motor = motor;
        }
        if (carStatus == CarStatus.Idle)
        {
            JointMotor2D motor = wheel.motor;
            motor.motorSpeed = 0;
            wheel.motor = motor;
        }
    }

    /// <summary>
    /// Rigidbody2D.rotation is in degrees. Each band sets a fixed angular velocity, larger for
    /// steeper tilts, with a sign that turns the body back toward level. The bounds are strict, so
    /// a value exactly on a bound, such as 130, matches no band. HandleSpeed passes true.
    /// </summary>
    public void Estabilidade(bool accelerate)
    {
        float inclination = gameObject.GetComponent<Rigidbody2D>().rotation;
        
        if (accelerate) 
        {
            if (!FrontGroundCheck.IsGrounded && BackGroundCheck.IsGrounded)
            {

                // Back wheel down with the nose raised: for example, an inclination of 100 gives
                // -75.
                if (inclination > 130 && inclination < 150)
                {

                    GetComponent<Rigidbody2D>().angularVelocity = -200f;
                }
                else if (inclination > 110 && inclination < 130)
                {

                    GetComponent<Rigidbody2D>().angularVelocity = -150f;
                }
                else if (inclination > 90 && inclination < 110)
                {

                    GetComponent<Rigidbody2D>().angularVelocity = -75f;
                }
                else if (inclination > 60 && inclination < 90)
                {

                    GetComponent<Rigidbody2D>().angularVelocity = -50f;
                }
                else if (inclination > 45 && inclination < 60)
                {

                    GetComponent<Rigidbody2D>().angularVelocity = -35f;
                }
                else if (inclination > 30 && inclination < 45)
                {

                    GetComponent<Rigidbody2D>().angularVelocity = -25f;
                }
                else if (inclination > 20 && inclination < 30)
                {

                    GetComponent<Rigidbody2D>().angularVelocity = -15f;
                }
            }
            // While airborne negative tilts get these gentle values first; the None traction branch
            // below then sets its own wherever its ranges match.
            if (!FrontGroundCheck.IsGrounded && !BackGroundCheck.IsGrounded)
            {
                if (inclination > -150 && inclination < -130)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 80;
                }
                else if (inclination > -130 && inclination < -110)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 60;
                }
                else if (inclination > -110 && inclination < -90)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 40;
                }
                else if (inclination > -90 && inclination < -60)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 20;
                }
                else if (inclination > -60 && inclination < -40)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 10;
                }
            }

            // Front wheel down with a negative tilt turns the body positively. Because the
            // -60..-40 band is tested first, a tilt of -42 gets 35, not 25.
            if (FrontGroundCheck.IsGrounded && !BackGroundCheck.IsGrounded)
            {
                if (inclination > -150 && inclination < -130)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 200;
                }
                else if (inclination > -130 && inclination < -110)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 150;
                }
                else if (inclination > -110 && inclination < -90)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 75;
                }
                else if (inclination > -90 && inclination < -60)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 50;
                }
                else if (inclination > -60 && inclination < -40)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 35;
                }
                else if (inclination > -45 && inclination < -30)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 25;
                }
                else if (inclination > -30 && inclination < -20)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 15;
                }
            }
            if (carTraction == CarTraction.None)
            {
                if (inclination > 130 && inclination < 150)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = -200;
                }
                else if (inclination > 110 && inclination < 130)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = -150;
                }
                else if (inclination > 90 && inclination < 110)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = -75;
                }
                else if (inclination > 60 && inclination < 90)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = -50;
                }
                else if (inclination > 45 && inclination < 60)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = -35;
                }
                else if (inclination > 30 && inclination < 45)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = -25;
                }
                else if (inclination > 20 && inclination < 30)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = -15;
                } 

                 // This chain is separate from the positive chain above, so each sign of tilt is
                 // handled by its own ladder.
                 if (inclination > -150 && inclination < -130)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 200;
                }
                else if (inclination > -130 && inclination < -110)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 150;
                }
                else if (inclination > -110 && inclination < -90)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 75;
                }
                else if (inclination > -90 && inclination < -60)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 50;
                }
                else if (inclination > -60 && inclination < -40)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 35;
                }
                else if (inclination > -45 && inclination < -30)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 25;
                }
                else if (inclination > -30 && inclination < -20)
                {
                    GetComponent<Rigidbody2D>().angularVelocity = 15;
                }
            }
        }

            
    }

    public void ConstantUpdate()
    {   
        CheckTraction();
        // This is the world-space x velocity, so it is negative when the car moves left. It is
        // also stored on the player as speed.
        CurrentSpeed = transform.GetComponent<Rigidbody2D>().velocity.x;
        Game.current.player.speed = CurrentSpeed;
    }
    /// <summary>
    /// Returns the per-step change in motor speed. Below speed 7, or while the motor is slower than
    /// 700, the step is maxAcceleration * 2, which is 16. Otherwise it is (atan(-v) + pi/2) * 30,
    /// which shrinks as speed grows: at v = 10 it is about 0.0997 * 30, or about 3.
    /// </summary>
    float CarAcceleration(float motorSpeed)
    {
        if (CurrentSpeed < 7 || motorSpeed > -700)
        {
            return maxAcceleration * 2;
        }else{
            float angle =  Mathf.Atan(-CurrentSpeed) + (Mathf.PI / 2);
            return angle * 30;
        }
    }
    public bool BoostIsPressed()
    {
        // True on every frame that the Space key is held.
        return Input.GetKey(KeyCode.Space);
    }
}
}
