/*
 * Opens one SQLite file, local.db under Application.persistentDataPath, on the first use of
 * Instance. It makes sure the LevelProgress and PassiveStat tables exist, then sends reads and
 * writes of any mapped type to that single connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using SQLite;
using UnityEngine;

namespace SolveTec
{
    /// <summary>
    /// Local SQLite store under persistentDataPath for level progress and passive stats.
    /// </summary>
    public class LocalRepository
    {
        private static LocalRepository instance;
        private readonly SQLiteConnection connection;

        public static LocalRepository Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LocalRepository(Path.Combine(Application.persistentDataPath, "local.db"));
                }

                return instance;
            }
        }

        private LocalRepository(string databasePath)
        {
            // The folder is made first because SQLite can create a missing file but not a missing
            // directory.
            Directory.CreateDirectory(Path.GetDirectoryName(databasePath));
            connection = new SQLiteConnection(databasePath);
            connection.CreateTable<LevelProgress>();
            connection.CreateTable<PassiveStat>();
        }

        public IEnumerable<T> GetAll<T>() where T : new()
        {
            // Table<T> is a lazy query, so each enumeration runs it again.
            return connection.Table<T>();
        }

        public IEnumerable<T> SearchFor<T>(Expression<Func<T, bool>> predicate) where T : new()
        {
            // The predicate is translated into a SQL WHERE clause rather than run in C#.
            return connection.Table<T>().Where(predicate);
        }

        /// <summary>
        /// Returns the number of rows written, and sqlite-net writes the new auto-increment id back
        /// into the entity.
        /// </summary>
        public int Insert<T>(T entity)
        {
            return connection.Insert(entity);
        }

        public int Update<T>(T entity)
        {
            return connection.Update(entity);
        }

        public int Delete<T>(T entity)
        {
            return connection.Delete(entity);
        }
    }
}
