/*
 * Holds one processor's description as mutable properties over private fields, with a
 * semicolon-joined text form and a console dump; CPURepository fills and edits these objects and
 * Shop keeps them in a list.
 */
using System;

namespace XMLlesson
{
    class CPU
    {
        private string brand;
        private string model;
        private double freqvency;
        private int l1;
        private int l2;
        private int countCore;
        private Guid id;

        public string Brand { get => brand; set => brand = value; }
        public string Model { get => model; set => model = value; }
        public double Freqvency { get => freqvency; set => freqvency = value; }
        public int L1 { get => l1; set => l1 = value; }
        public int L2 { get => l2; set => l2 = value; }
        public int CountCore { get => countCore; set => countCore = value; }
        public Guid ID { get => id; set => id = value; }

        public CPU()
        {

        }

        public override string ToString()
        {
            // Joins the six descriptive values with ';' and leaves out ID; Freqvency is formatted
            // by the current culture, so 3.5 may come out as 3,5.
            return Brand + ";" + Model + ";" + Freqvency + ";" + L1 + ";" + L2 + ";" + CountCore;
        }
        public void Print()
        {
            Console.WriteLine("-------------------------");
            Console.WriteLine("ID: {0}\nBrand: {1}\nModel: {2}\nFreqvency: {3}\nL1: {4}\nL2: {5}\nCountCore: {6}\n",
                ID, Brand, Model, Freqvency, L1, L2, CountCore);

        }
    }
}
