using System;
using ICCARDREADERLib;

// Writes the hex data given to a sector with key A, reads it back, shows it on the LCD, beeps and
// halts the card, printing what each call answers.
class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 3)
        {
            Console.Error.WriteLine("usage: Example.exe <sector 0-15> <key A, 12 hex digits> <data, 96 hex digits>");
            return 2;
        }
        short area = short.Parse(args[0]);
        IcCardReader reader = new IcCardReader();
        Console.WriteLine("device number: " + reader.pcdgetdevicenumber());
        Console.WriteLine("write: " + reader.piccwriteex(0, "", area, 1, args[1], args[2]));
        string read = reader.piccreadex(0, "", area, 1, args[1]);
        Console.WriteLine("read: " + read);
        Console.WriteLine("lcd: " + reader.pcdlcddispfull(read));
        Console.WriteLine("beep: " + reader.pcdbeep(100));
        Console.WriteLine("halt: " + reader.picchalt());
        return 0;
    }
}
