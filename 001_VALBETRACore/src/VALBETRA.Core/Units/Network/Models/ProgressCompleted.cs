namespace VALBETRA.Core.Units.Network.Models
{
    public class ProgressCompleted
    {
        public ProgressCompleted(double percentage)
        {
            Percentage = percentage;
        }

        public double Percentage { get; }
    }
}
