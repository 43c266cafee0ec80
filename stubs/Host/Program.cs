// Stand-in for the phone: `dotnet run --project stubs/Host` opens the app on a text screen and reads the user's
// commands from stdin (tap N, type N TEXT, pick N ITEM, toggle N, tab N, back, sleep, resume, quit).
namespace TelreRen.Host
{
    static class Program
    {
        static void Main()
        {
            using var phone = PhoneHost.Start();
            Show(phone);
            for (string line; (line = Console.ReadLine()) != null;)
            {
                try
                {
                    if (!phone.Run(line)) return;
                }
                catch (Exception e) when (e is ArgumentException or InvalidOperationException)
                {
                    Console.WriteLine("! " + e.Message);
                }
                catch (Exception e)
                {
                    Console.WriteLine("! the app crashed: " + e);
                }
                Show(phone);
            }
        }

        static void Show(PhoneHost phone)
        {
            Console.WriteLine();
            Console.Write(phone.Screen);
            if (phone.Dialog is { } dialog) Console.WriteLine($"\n{dialog}\n(type the answer)");
            Console.Write("> ");
        }
    }
}
