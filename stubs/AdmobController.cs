// Stands in for the ad service: it shows no ad and says so on the console.
public class AdmobController
{
    private static AdmobController instance = new AdmobController();

    public static AdmobController Instance
    {
        get { return instance; }
    }

    public void ShowInterstitial()
    {
        System.Console.WriteLine("no ad: the ad service is not here");
    }
}
