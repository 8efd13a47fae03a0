using System;

namespace XMLlesson
{
    /// <summary>
    /// Console entry point: loads processors from shop.xml in the working directory and prints
    /// them.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // Об'єкт для Магазину(для простоти всі списки під'єднуються до нього)
            Shop shop = new Shop();

            // Робочі об'єкти для співпраці з файлами
            CPURepository procRep = new CPURepository("shop.xml");

            //Загрузка списків та перевірка
            procRep.BuildCPUfromXML("shop.xml", shop);
            foreach (CPU item in shop.GetCpus())
            {
                item.Print();
            }

            // Keeps the console window open until Enter is pressed.
            Console.ReadLine();
        }
    }
}
