using Xunit;

public class SmokeTests
{
    [Fact]
    public void ArcadeRoundScoresOnBothSides()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Play");
            play.Score();
            play.Score();
            Assert.Equal(3, GameManager.CurrentScore);
            play.Miss();
            Assert.Equal(0, GameManager.Rate);
        }
    }
}
