using System;

namespace HorseHotel.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("HorseHotel host: the start is not joined yet.");
            return 0;
        }
    }
}
