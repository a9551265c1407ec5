var Cyte = Cyte || {};

// The session arguments every Maestro operation takes: U, N, D from the session cookies, I and
// LangCode from the master (CyteI, CyteLang).
Cyte.sesion = function () {
    var galleta = function (nombre) {
        var m = document.cookie.match(new RegExp('(?:^|; )' + nombre + '=([^;]*)'));
        return m ? decodeURIComponent(m[1]) : '';
    };
    return { U: galleta('CyteLinUsr'), N: galleta('CyteLinNom'), D: galleta('CyteLinDat'), I: CyteI, LangCode: CyteLang };
};

// GET Maestro.svc/<operacion> with args and the session; an error answer goes to #MensajeServicio
// (so does a Put's answer that is not a number), any other answer to alTerminar. A Put first
// empties #MensajeServicio (the Gets that reload a grid after it leave its answer there).
Cyte.llamar = function (operacion, args, alTerminar) {
    var raiz = $('script[src$="js/cytelin.js"]').attr('src').replace('js/cytelin.js', '');
    if (operacion.indexOf('Put') === 0) {
        $('#MensajeServicio').empty();
    }
    $.getJSON(raiz + 'Maestro.svc/' + operacion, $.extend({}, args, Cyte.sesion()), function (r) {
        if (String(r.d).indexOf('<p class="SevenMsgError"') === 0) {
            $('#MensajeServicio').html(r.d);
            return;
        }
        if (operacion.indexOf('Put') === 0 && isNaN(parseInt(r.d, 10))) {
            $('#MensajeServicio').html(r.d);
        }
        if (alTerminar) {
            alTerminar(r.d);
        }
    }).fail(function (x) {
        $('#MensajeServicio').text(x.status + ' ' + x.statusText);
    });
};

// A jqGrid filled from the Get operation o.get; add, edit and delete send one row to o.put
// through Cyte.llamar, then the grid is reloaded from the Get. o.add / o.del false leave out the
// button where the Put can't do it. o.filtro(fila) keeps the rows of a Get that answers them all
// that the grid shows (the applications of one module, say).
Cyte.grid = function (selector, o) {
    var $g = $(selector), clave = o.colModel[0].name;
    var enviar = function (ajax) {
        var datos = ajax.data, nuevo = datos.oper === 'add';
        $.each(String(datos.id).split(','), function (i, id) {
            var fila = $.extend(nuevo ? {} : $g.jqGrid('getRowData', id), datos);
            if (nuevo) {
                fila[clave] = 0;
            }
            Cyte.llamar(o.put, o.putArgs(fila, datos.oper === 'del'), function () {
                Cyte.recargar(selector);
            });
        });
        return [true, ''];
    };
    $g.jqGrid({
        datatype: function () {
            Cyte.llamar(o.get, $.isFunction(o.getArgs) ? o.getArgs() : o.getArgs, function (d) {
                var datos = JSON.parse(d);
                if (o.filtro) {
                    datos.rows = $.grep(datos.rows, o.filtro);
                    datos.records = datos.rows.length;
                }
                $g[0].addJSONData(datos);
                $g.jqGrid('progressBar', { method: 'hide' });
            });
        },
        // free-jqgrid reads what addJSONData gets from a datatype function with localReader
        localReader: { repeatitems: true, cell: 'cell' },
        colModel: o.colModel,
        caption: o.caption,
        rowNum: 10000,
        pager: true,
        height: 'auto',
        autowidth: true,
        editurl: '',
        dataProxy: enviar,
        // a reloaded grid keeps its selected row (the grids below it show that row's children)
        reloadGridOptions: { current: true }
    });
    if (o.put) {
        // the buttons show their titles as text: the pages have no icon theme
        var nav = $g.jqGrid('getGridRes', 'nav');
        $g.jqGrid('navGrid', {
            edit: true, add: o.add !== false, del: o.del !== false, search: false, refresh: true,
            edittext: nav.edittitle, addtext: nav.addtitle, deltext: nav.deltitle, refreshtext: nav.refreshtitle
        }, {
            recreateForm: true, closeAfterEdit: true, width: 'auto', saveui: 'disable'
        }, {
            recreateForm: true, closeAfterAdd: true, width: 'auto', saveui: 'disable'
        }, {
            removemodal: true, delui: 'disable'
        });
    }
    return $g;
};

Cyte.recargar = function (selector) {
    $(selector).trigger('reloadGrid');
};
