/*
 * Holds one optical drive's description as mutable properties, with a semicolon-joined text form
 * and a console dump; DVDRepository creates and edits these objects and Shop keeps them in a list.
 */
using System;

namespace XMLlesson
{
    class DVD
    {
        private string brand;
        private string model;
        private int speedR;
        private int speedW;
        private Guid id;

        public string Brand { get => brand; set => brand = value; }
        public string Model { get => model; set => model = value; }
        public int SpeedR { get => speedR; set => speedR = value; }
        public int SpeedW { get => speedW; set => speedW = value; }
        public Guid ID { get => id; set => id = value; }

        public DVD()
        {

        }

        public override string ToString()
        {
            // Leaves out ID; the field order matches the line DVDRepository.Write produces and
            // BuldDVD reads.
            return Brand + ";" + Model + ";" + SpeedR + ";" + SpeedW;
        }
        public void Print()
        {
            Console.WriteLine("-------------------------");
            Console.WriteLine("ID: {0}\nBrand: {1}\nModel: {2}\nSpeedR: {3}\nSpeedW: {4}\n",
                ID, Brand, Model, SpeedR, SpeedW);

        }
    }
}
