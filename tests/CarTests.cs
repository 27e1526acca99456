using Player;
using UnityEngine;
using Xunit;
using static Tests.Start;

namespace Tests
{
    public class CarTests
    {
        static NewCarController Car()
        {
            return Find<NewCarController>("Car");
        }

        [Fact]
        public void AMovingCarDrivesTheBackWheelUpToTheStageCapAndBrakesAboveIt()
        {
            Race();
            Touch("BackWheel", "hit", "Ground");
            Find<Rigidbody2D>("Car").velocity = new Vector2(5, 0);
            Steps(60);
            Assert.Equal(5f, player.speed);
            Assert.Equal(NewCarController.CarTraction.Back, Car().carTraction);
            Assert.Equal(-608f, Car().backWheelJoint.motor.motorSpeed);
            Assert.False(Car().frontWheelJoint.useMotor);
            Assert.True(Car().backWheelJoint.useMotor);
            Assert.True(player.totalDistance > 5f);

            Car().backWheelJoint.motor = new JointMotor2D { motorSpeed = -700 };
            Steps(1);
            Assert.Equal(-684f, Car().backWheelJoint.motor.motorSpeed);
            Steps(2);
            Assert.Equal(-652f, Car().backWheelJoint.motor.motorSpeed);
            Steps(1);
            Assert.Equal(-652f, Car().backWheelJoint.motor.motorSpeed);
        }

        [Fact]
        public void AStuckCarDrivesBothWheels()
        {
            Race();
            Touch("BackWheel", "hit", "Ground");
            Steps(3);
            Assert.Equal(NewCarController.CarTraction.Both, Car().carTraction);
            Assert.True(Car().frontWheelJoint.useMotor);
            Assert.True(Car().frontWheelJoint.motor.motorSpeed < 0);
        }

        [Fact]
        public void ATiltIsCorrectedByWhichWheelsTouchTheRoad()
        {
            Race();
            Rigidbody2D body = Find<Rigidbody2D>("Car");
            Touch("BackWheel", "hit", "Draw");
            body.rotation = 100;
            Steps(1);
            Assert.Equal(-75f, body.angularVelocity);
            Touch("BackWheel", "leave", "Draw");
            body.rotation = -100;
            Steps(1);
            Assert.Equal(NewCarController.CarTraction.None, Car().carTraction);
            Assert.Equal(75f, body.angularVelocity);
            Touch("FrontWheel", "hit", "Ground");
            body.rotation = -42;
            Steps(1);
            Assert.Equal(35f, body.angularVelocity);
        }
    }
}
