// Sprint/Create: les dates d'inici i de fi fan servir el calendari del navegador (envia yyyy-MM-dd).
["BeginDate", "FinnishDate"].forEach(function (id) {
    var input = document.getElementById(id);
    if (input) {
        input.type = "date";
    }
});
