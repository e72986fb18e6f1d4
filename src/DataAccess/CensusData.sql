-- Census data for the county base layer: one row per county, its shape as WKT (POLYGON or MULTIPOLYGON, lon/lat, SRID 4326).
CREATE TABLE county_shapes (
    name text NOT NULL,
    wkt text NOT NULL,
    center_lng_x numeric NOT NULL,
    center_lat_y numeric NOT NULL
);
