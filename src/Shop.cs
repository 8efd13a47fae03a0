/*
 * Holds the in-memory DVD and CPU lists that the repositories fill, edit and trim; the getters
 * hand out the lists themselves rather than copies, so repository code changes items and order
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace XMLlesson
{
    class Shop
    {
        private List<DVD> dvdList = null;
        private List<CPU> cpuList = null;

        // "Конструктор і його реалізація"
        public Shop()
        {
            dvdList = new List<DVD>();
            cpuList = new List<CPU>();
        }
        // "Перевантаження методу Add для додавання нових продуктів у магазин" і його реалізація

        public void listAdd(DVD dvd)
        {
            try
            {
                // Duplicates are allowed, and the new DVD goes to the end, which keeps file order
                // when BuildDVDfromXML fills the list.
                dvdList.Add(dvd);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void listAdd(CPU cpu)
        {
            try
            {
                cpuList.Add(cpu);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public List<DVD> GetDvds()
        {
            try
            {
                // Returns the live list, so additions and removals by other methods show through
                // the same reference.
                return this.dvdList;
            }
            catch (Exception)
            {

                throw;
            }
        }

        public List<CPU> GetCpus()
        {
            try
            {
                return this.cpuList;
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, and an empty result is an empty list.
        /// </summary>
        public List<DVD> getDVDbyBrand(string brand)
        {
            try
            {
                var result = from d in dvdList
                            where d.Brand == brand
                            select d;
                // ToList builds a new list, but its items are the same DVD objects the Shop holds.
                return result.ToList<DVD>();
            }
            catch (Exception)
            {

                throw;
            }
        }

        public void DeleteDvd(int index)
        {
            try
            {
                // Removes by position and shifts later DVDs down by one; an index below zero or
                // not less than the count throws ArgumentOutOfRangeException.
                dvdList.RemoveAt(index);
            }
            catch (Exception)
            {

                throw;
            }
        }

        public void DeleteCpu(int index)
        {
            try
            {
                // Same rule as DeleteDvd; DeleteCPUByID passes the record's NewCPU position in the
                // XML file.
                cpuList.RemoveAt(index);
            }
            catch (Exception)
            {

                throw;
            }
        }
    }
}
