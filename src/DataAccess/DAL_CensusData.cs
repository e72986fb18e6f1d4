/*
 * Reads every row of the county_shapes table from the census database into ShapeDTO objects, one
 * per row, for callers that build county map layers. The connection string is read from the
 * environment on each call, and the connection, command and reader are all closed before the list
 * is returned.
 */
using System;
using System.Collections.Generic;
using Npgsql;
using PelvoZa.LibDTO;

namespace PelvoZa.DataAccess
{
    public class DAL_CensusData
    {
        // The census database's Npgsql connection string is read from this environment variable.
        public const string ConnectionSetting = "CENSUS_DB";

        public List<ShapeDTO> GetCountyShapes()
        {
            List<ShapeDTO> shapeList = new List<ShapeDTO>();
            using (NpgsqlConnection connection = new NpgsqlConnection(Environment.GetEnvironmentVariable(ConnectionSetting)))
            {
                connection.Open();
                // The reader's ordinals 0 to 3 follow this column list, so reordering the SELECT
                // means changing the Get calls below; an empty table gives an empty list.
                using (NpgsqlCommand command = new NpgsqlCommand("SELECT name, wkt, center_lng_x, center_lat_y FROM county_shapes", connection))
                using (NpgsqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ShapeDTO shape = new ShapeDTO();
                        shape.name = reader.GetString(0);
                        shape.wkt = reader.GetString(1);
                        shape.centerLngX = reader.GetDecimal(2);
                        shape.centerLatY = reader.GetDecimal(3);
                        shapeList.Add(shape);
                    }
                }
            }
            return shapeList;
        }
    }
}
